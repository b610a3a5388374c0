// Stand-in for Com.Epson.Epos2.Printer.PrinterStatusInfo of the Epson ePOS2 SDK.
namespace Com.Epson.Epos2.Printer
{
    public class PrinterStatusInfo : Java.Lang.Object
    {
        public int Connection { get; set; }

        public int Online { get; set; }
    }
}
