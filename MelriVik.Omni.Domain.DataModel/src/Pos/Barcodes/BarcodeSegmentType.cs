namespace MelriVik.Omni.Domain.DataModel.Pos.Barcodes
{
    /// <summary>
    /// What a segment of a barcode mask holds.
    /// </summary>
    public enum BarcodeSegmentType
    {
        Prefix,
        Item,
        Quantity,
        Price,
        CheckDigit
    }
}
