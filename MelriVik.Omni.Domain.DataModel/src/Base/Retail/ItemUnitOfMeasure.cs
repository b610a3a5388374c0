/*
 * Links an item to a unit code with a decimal quantity per unit and a Selection flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public class ItemUnitOfMeasure
    {
        public string ItemId { get; set; }
        public string Code { get; set; }
        public decimal QtyPrUOM { get; set; }
        public bool Selection { get; set; }
    }
}
