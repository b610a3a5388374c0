namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    /// <summary>
    /// A member card.
    /// </summary>
    public class Card
    {
        public string Id { get; set; }

        public Card(string id)
        {
            Id = id;
        }
    }
}
