namespace MelriVik.Omni.Domain.DataModel.Loyalty.Setup
{
    /// <summary>
    /// A profile a member contact belongs to.
    /// </summary>
    public class Profile
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }
}
