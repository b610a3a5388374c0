using MelriVik.Omni.Domain.DataModel.Pos.Items;

namespace MelriVik.Omni.Domain.DataModel.Pos.Barcodes
{
    /// <summary>
    /// The item a scanned barcode stands for, with the quantity the barcode carries.
    /// </summary>
    public class BarcodeLookupResult
    {
        public RetailItem RetailItem { get; set; }
        public decimal Qty { get; set; }
    }
}
