namespace MelriVik.Omni.Domain.DataModel.Loyalty.Setup
{
    /// <summary>
    /// A loyalty scheme.
    /// </summary>
    public class Scheme
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }
}
