using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    /// <summary>
    /// A whole print job sent as JSON text: the buffer lines and the printer settings.
    /// </summary>
    public class NavPrintJob
    {
        public List<NavPrintBuffer> PrintBuffer { get; set; } = new List<NavPrintBuffer>();
        public NavPrinterSettings PrinterSettings { get; set; } = new NavPrinterSettings();
    }

    public class NavPrinterSettings
    {
        /// <summary>
        /// The logo's media id between braces, e.g. "{LOGO01}".
        /// </summary>
        public string Logo { get; set; }
    }
}
