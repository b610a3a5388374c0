/*
 * A barcode known only by its Id, as RetailItem.Barcode holds it.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Items
{
    public class Barcode
    {
        public string Id { get; set; }
    }
}
