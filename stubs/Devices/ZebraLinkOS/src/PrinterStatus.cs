// Stand-in for Zebra.Sdk.Printer.PrinterStatus of the Zebra Link-OS SDK.
namespace Zebra.Sdk.Printer
{
    public class PrinterStatus : Java.Lang.Object
    {
        public bool isReadyToPrint;
        public int numberOfFormatsInReceiveBuffer;

        public override string ToString() => isReadyToPrint ? "ready" : "not ready";
    }
}
