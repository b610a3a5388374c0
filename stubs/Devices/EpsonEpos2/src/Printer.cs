// Stand-in for Com.Epson.Epos2.Printer.Printer of the Epson ePOS2 SDK. Commands are buffered; SendData writes
// them to the log of the target ("BT:<address>" or "TCP:<address>"), shows them on the device as the paper
// reads (text, blank lines fed, [image WxH], [barcode data], [cut]) and answers OnPtrReceive with code 0.
using Android.Content;
using Android.Graphics;

namespace Com.Epson.Epos2.Printer
{
    public class Printer : Java.Lang.Object
    {
        public const int ParamDefault = -2;
        public const int HriBelow = 2;
        public const int FontA = 0;
        public const int AlignCenter = 1;

        // Not in the SDK: what each target received, one entry a command.
        public static Dictionary<string, List<string>> Received { get; } = new Dictionary<string, List<string>>();

        readonly List<string> commands = new List<string>();
        IReceiveListener receiveListener;
        string target;

        public Printer(int series, int lang, Context context)
        {
        }

        public PrinterStatusInfo Status => new PrinterStatusInfo { Connection = target == null ? 0 : 1, Online = target == null ? 0 : 1 };

        public void SetReceiveEventListener(IReceiveListener listener) => receiveListener = listener;

        public void GetPrinterSetting(int timeout, int type, IPrinterSettingListener listener)
        {
            CheckConnected();
            // This stub always answers with the value 6 after a fixed short delay, whatever the
            // type, while the SDK reports the value the printer holds.
            Task.Delay(20).ContinueWith(_ => listener.OnGetPrinterSetting(0, type, 6));
        }

        public void Connect(string target, int timeout)
        {
            if (this.target != null || !(target.StartsWith("BT:") || target.StartsWith("TCP:")) || target.IndexOf(':') == target.Length - 1)
            {
                throw new Epos2Exception(Epos2Exception.ErrParam);
            }
            this.target = target;
        }

        public void Disconnect()
        {
            CheckConnected();
            target = null;
        }

        public void AddText(string data) => commands.Add("text " + data.TrimEnd('\n'));

        public void AddTextAlign(int align) => commands.Add("align " + align);

        /// <summary>
        /// Only the width and height are kept; the bitmap is never read, while the SDK converts it
        /// into print data.
        /// </summary>
        public void AddImage(Bitmap data, int x, int y, int width, int height, int color, int mode, int halftone, double brightness, int compress) => commands.Add($"image {width}x{height}");

        public void AddBarcode(string data, int type, int hri, int font, int width, int height) => commands.Add($"barcode {type} {data}");

        public void AddFeedLine(int line) => commands.Add("feed " + line);

        public void AddCut(int type) => commands.Add("cut");

        public void ClearCommandBuffer() => commands.Clear();

        public void BeginTransaction() => CheckConnected();

        public void EndTransaction() => CheckConnected();

        public void SendData(int timeout)
        {
            CheckConnected();
            lock (Received)
            {
                if (!Received.TryGetValue(target, out var log))
                {
                    Received[target] = log = new List<string>();
                }
                log.AddRange(commands);
            }
            AndroidHost.Device.Printed("Epson " + target, string.Join("\n", commands.SelectMany(Paper)));
            var status = Status;
            // This stub always reports code 0 (success), while the SDK passes on the code and
            // status the printer returns.
            Task.Delay(20).ContinueWith(_ => receiveListener?.OnPtrReceive(this, 0, status, ""));
        }

        // A command as it reads on the paper.
        static IEnumerable<string> Paper(string command) => command.Split(' ', 2) switch
        {
            ["text", var text] => text.Split('\n'),
            ["feed", var lines] => Enumerable.Repeat("", int.Parse(lines)),
            ["image", var size] => new[] { $"[image {size}]" },
            ["barcode", var data] => new[] { $"[barcode {data.Split(' ', 2)[1]}]" },
            ["cut"] => new[] { "[cut]" },
            _ => Enumerable.Empty<string>()
        };

        void CheckConnected()
        {
            if (target == null)
            {
                throw new Epos2Exception(Epos2Exception.ErrIllegal);
            }
        }
    }
}
