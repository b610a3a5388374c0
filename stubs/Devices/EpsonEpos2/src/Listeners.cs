// Stand-ins for the listener interfaces of the Epson ePOS2 SDK (Com.Epson.Epos2.Printer).
namespace Com.Epson.Epos2.Printer
{
    public interface IReceiveListener
    {
        void OnPtrReceive(Printer printer, int code, PrinterStatusInfo status, string printJobId);
    }

    public interface IPrinterSettingListener
    {
        void OnGetPrinterSetting(int code, int type, int value);

        void OnSetPrinterSetting(int code);
    }
}
