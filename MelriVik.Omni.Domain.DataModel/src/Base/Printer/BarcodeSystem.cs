namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// The drivers spell the same symbology differently; synonyms share one value. Itf, I25 and
    /// Int25 are all Interleaved 2 of 5; Std25 is the standard (non-interleaved) 2 of 5.
    /// </summary>
    public enum BarcodeSystem
    {
        UPCA = 0,
        Upca = UPCA,
        UPCE = 1,
        Upce = UPCE,
        EAN13 = 2,
        EAN8 = 3,
        Ean8 = EAN8,
        Code39 = 4,
        CODE_39 = Code39,
        Code128 = 5,
        CODE_128 = Code128,
        Code128A = 6,
        Code128B = 7,
        Code93 = 8,
        EAN128 = 9,
        Ean128 = EAN128,
        Std25 = 10,
        Int25 = 11,
        Itf = Int25,
        I25 = Int25,
        Codabar = 12,
        PDF417 = 13,
        DataBarOmnidirectional = 14,
        DataBarOmnidirectionalStacked = 15,
        Other = 16,
        Auto = 17
    }
}
