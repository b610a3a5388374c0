// Stand-ins for Zebra.Sdk.Printer.ZebraPrinter and ZebraPrinterFactory of the Zebra Link-OS SDK: the printer is
// always ready, and an image it prints goes to the connection's log by its size.
using Zebra.Sdk.Comm;
using Zebra.Sdk.Graphics;

namespace Zebra.Sdk.Printer
{
    public class ZebraPrinter : Java.Lang.Object
    {
        readonly ConnectionA connection;

        internal ZebraPrinter(Connection connection)
        {
            this.connection = (ConnectionA)connection;
        }

        public PrinterStatus GetCurrentStatus() => new PrinterStatus { isReadyToPrint = true };

        public void PrintImage(ZebraImageI image, int x, int y, int width, int height, bool insideFormat) => connection.Log($"image {width}x{height} at {x},{y}", $"[image {width}x{height}]");
    }

    public static class ZebraPrinterFactory
    {
        public static ZebraPrinter GetInstance(Connection connection) => new ZebraPrinter(connection);
    }
}
