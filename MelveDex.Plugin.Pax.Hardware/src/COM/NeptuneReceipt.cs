namespace MelveDex.Plugin.Pax.Hardware.COM;

/// <summary>
/// One printable receipt line; a new instance defaults to empty text, large font, not bold and the
/// default alignment value.
/// </summary>
internal class NeptuneReceipt
{
    /// <summary>
    /// line text
    /// </summary>
    public string Line { get; set; } = string.Empty;

    /// <summary>
    /// font size
    /// </summary>
    public FontSize FontSize { get; set;  }= FontSize.LARGE;

    /// <summary>
    /// is bold flag
    /// </summary>
    public bool Bold { get; set; }

    /// <summary>
    /// align type
    /// </summary>
    public TextAlign Align { get; set; }
}
