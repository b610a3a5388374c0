/*
 * Holds a unit id and description, both passed in through the constructor.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public class UnitOfMeasure
    {
        public string Id { get; set; }
        public string Description { get; set; }

        public UnitOfMeasure(string id, string description)
        {
            Id = id;
            Description = description;
        }
    }
}
