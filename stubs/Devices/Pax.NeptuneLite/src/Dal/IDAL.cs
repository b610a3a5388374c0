// Stand-in for the interfaces of the PAX Dal SDK binding (Com.Pax.Dal) that 001 and 018 use.
using Android.Graphics;
using Com.Pax.Dal.Entity;

namespace Com.Pax.Dal
{
    public interface IDAL : Android.Runtime.IJavaObject
    {
        IDalCommManager CommManager { get; }
        ISys Sys { get; }
        string DeviceInfo { get; }
        IPrinter Printer { get; }
        IScanner GetScanner(EScannerType type);
    }

    public interface IDalCommManager : Android.Runtime.IJavaObject
    {
        void EnableChannelExclusive(EChannelType channelType, int timeout);
        bool EnableMultiPath();
        IChannel GetChannel(EChannelType channelType);
    }

    public interface IChannel : Android.Runtime.IJavaObject
    {
        bool IsEnabled { get; }
        void Enable();
    }

    public interface ISys : Android.Runtime.IJavaObject
    {
        IDictionary<ETermInfoKey, string> TermInfo { get; }
    }

    public interface IPrinter : Android.Runtime.IJavaObject
    {
        int CutMode { get; }
        int Status { get; }
        void Init();
        void FontSet(EFontTypeAscii asciiFontType, EFontTypeExtCode cFontType);
        void PrintStr(string str, string charset);
        void Print(Bitmap bitmap, IPrinterPinterListener listener);
        int Start();
    }

    // Java IPrinter.IPinterListener.
    public interface IPrinterPinterListener : Android.Runtime.IJavaObject
    {
        void OnError(int p0);
        void OnSucc();
    }

    public interface IScanner : Android.Runtime.IJavaObject
    {
        void Open();
        void Start(IScannerScanListener listener);
        void Close();
    }

    // Java IScanner.IScanListener; the read callback carries the name the plugins implement.
    public interface IScannerScanListener : Android.Runtime.IJavaObject
    {
        void OnCancel();
        void OnFinish();
        void onScannerRead(string p0);
    }
}
