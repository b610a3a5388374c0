using MelveDex.Domain.EFT;

namespace MelveDex.Plugin.SytaRen.PAX.Droid.PAX
{
    /// <summary>
    /// One receipt line prepared for page rendering. By default it has an empty line, LARGE size,
    /// no bold and the default alignment.
    /// </summary>
    internal class NeptuneReceipt
    {
        /// <summary>
        /// Gets or sets the line to be printed
        /// </summary>
        public string Line { get; set; } = string.Empty;

        public FontSize FontSize { get; set; } = FontSize.LARGE;

        public bool Bold { get; set; }

        public TextAlign Align { get; set; }
    }
}
