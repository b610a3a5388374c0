namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// Text is 0, so a line made without a LineType is a text line. NewLine is the name the app
    /// uses for a line feed.
    /// </summary>
    public enum PrintLineType
    {
        Text = 0,
        Barcode = 1,
        Image = 2,
        LineFeed = 3,
        NewLine = LineFeed
    }
}
