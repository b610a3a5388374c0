// Stand-in for the Nets SmartPOS SDK's printing (EU.Nets.Lab.Smartpos.Sdk.Utility.Printer): pages of lines for
// the terminal's built-in printer, which writes what it is sent to its log and shows it on the device.
using Android.Content;

namespace EU.Nets.Lab.Smartpos.Sdk.Utility.Printer
{
    public sealed class DefaultPrinter : Java.Lang.Object
    {
        // What the printer has printed, one entry a line.
        public static List<string> Log { get; } = new List<string>();

        internal static void Write(IEnumerable<string> lines)
        {
            lock (Log)
            {
                Log.AddRange(lines);
            }
            AndroidHost.Device.Printed("Nets terminal", string.Join("\n", lines));
        }
    }

    public sealed class PrinterUtility : Java.Lang.Object
    {
        readonly List<Page> pages = new List<Page>();

        PrinterUtility()
        {
        }

        public static PrinterUtility Get(DefaultPrinter printer) => new PrinterUtility();

        public PrinterUtility AddPage(Page page)
        {
            pages.Add(page);
            return this;
        }

        public PrinterUtility Print(bool cut, Context context)
        {
            foreach (Page page in pages)
            {
                DefaultPrinter.Write(page.Lines.Select(l => l.Text));
            }
            pages.Clear();
            return this;
        }

        public void Free(Context context) => pages.Clear();
    }

    public class Page : Java.Lang.Object
    {
        public List<Line> Lines { get; } = new List<Line>();
    }

    public abstract class Line : Java.Lang.Object
    {
        internal abstract string Text { get; }
    }

    public sealed class Empty : Line
    {
        public Empty(int height)
        {
        }

        internal override string Text => "";
    }

    public sealed class Left : Line
    {
        readonly string text;

        public Left(string text, int size, int overflow, int weight)
        {
            this.text = text;
        }

        internal override string Text => text;
    }
}
