// Stand-in for the PAX terminal's built-in printer (Com.Pax.Dal.IPrinter). It writes what it is sent to its
// log: buffered text when Start prints it, and a page bitmap with the lines it was drawn from. The device
// shows the same as the paper reads: a page line without its units' layout ("Left 26: ").
using System.Text.RegularExpressions;
using Android.Graphics;
using Com.Pax.Dal.Entity;
using Com.Pax.GL.Page;

namespace Com.Pax.Dal
{
    public sealed class TerminalPrinter : Java.Lang.Object, IPrinter
    {
        readonly List<string> buffer = new List<string>();

        internal static TerminalPrinter Instance { get; } = new TerminalPrinter();

        // What the printer has printed, one entry a line.
        public static List<string> Log { get; } = new List<string>();

        // No cutter.
        public int CutMode => -1;

        public int Status => 0;

        public void Init() => buffer.Clear();

        public void FontSet(EFontTypeAscii asciiFontType, EFontTypeExtCode cFontType)
        {
        }

        public void PrintStr(string str, string charset) => buffer.Add(str);

        public void Print(Bitmap bitmap, IPrinterPinterListener listener)
        {
            Write(PaxGLPage.LinesOf(bitmap) ?? new[] { $"[bitmap {bitmap.Width}x{bitmap.Height}]" });
            listener.OnSucc();
        }

        public int Start()
        {
            Write(buffer);
            buffer.Clear();
            return 0;
        }

        static void Write(IEnumerable<string> lines)
        {
            lock (Log)
            {
                Log.AddRange(lines);
            }
            AndroidHost.Device.Printed("PAX terminal", string.Join("\n", lines.Select(l => Regex.Replace(l.TrimEnd('\r', '\n'), @"(?<=^| \| )(Left|Center|Right) \d+( style \d+)?: ", ""))));
        }
    }
}
