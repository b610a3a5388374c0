namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// The drivers name the same fonts differently; synonyms share one value. Font A is the
    /// printer's normal font.
    /// </summary>
    public enum FontType
    {
        Normal = 0,
        FontA = Normal,
        Bold = 1,
        BoldFont = Bold,
        Black = 2,
        DoubleFont = 3
    }
}
