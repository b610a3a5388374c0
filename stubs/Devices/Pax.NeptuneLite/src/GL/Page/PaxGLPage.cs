// Stand-in for the PAX GLPage SDK binding (Com.Pax.GL.Page): builds a page of text lines and renders it to a
// bitmap of the page width. The bitmap keeps the lines it was drawn from, which the printer stand-in logs.
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics;

namespace Com.Pax.GL.Page
{
    public enum PageEAlign
    {
        Left,
        Center,
        Right
    }

    public interface IPage
    {
        string TypeFace { get; set; }
        IPageLineUnit CreateUnit();
        IPageLine AddLine();
    }

    public interface IPageLine
    {
        IPageLine AddUnit(string text, int fontSize, PageEAlign align);
        IPageLine AddUnit(string text, int fontSize, PageEAlign align, int textStyle, float weight);
    }

    public interface IPageLineUnit
    {
        IPageLineUnit SetAlign(PageEAlign align);
    }

    public sealed class PaxGLPage : Java.Lang.Object
    {
        static readonly PaxGLPage instance = new PaxGLPage();
        static readonly ConditionalWeakTable<Bitmap, string[]> drawn = new ConditionalWeakTable<Bitmap, string[]>();

        public static PaxGLPage GetInstance(Context context) => instance;

        public IPage CreatePage() => new Page();

        public Bitmap PageToBitmap(IPage page, int pageWidth)
        {
            var lines = ((Page)page).Lines;
            // The bitmap stays blank, its height the sum of each line's largest font size (at
            // least 1), where the real GLPage draws the text into it.
            Bitmap bitmap = Bitmap.CreateBitmap(pageWidth, Math.Max(1, lines.Sum(l => l.Height)), Bitmap.Config.Rgb565);
            drawn.Add(bitmap, lines.Select(l => l.Text).ToArray());
            return bitmap;
        }

        internal static string[] LinesOf(Bitmap bitmap) => drawn.TryGetValue(bitmap, out string[] lines) ? lines : null;

        sealed class Page : IPage, IPageLineUnit
        {
            public List<Line> Lines { get; } = new List<Line>();

            public string TypeFace { get; set; }

            /// <summary>
            /// A unit is the page itself and its alignment is dropped, unlike the real GLPage,
            /// whose unit keeps it.
            /// </summary>
            public IPageLineUnit CreateUnit() => this;

            public IPageLineUnit SetAlign(PageEAlign align) => this;

            public IPageLine AddLine()
            {
                var line = new Line();
                Lines.Add(line);
                return line;
            }
        }

        // A line's units as text: "<align> <size>[ style <n>]: <text>".
        sealed class Line : IPageLine
        {
            readonly List<string> units = new List<string>();

            public int Height { get; private set; }

            public string Text => string.Join(" | ", units);

            public IPageLine AddUnit(string text, int fontSize, PageEAlign align) => Add($"{align} {fontSize}: {text}", fontSize);

            public IPageLine AddUnit(string text, int fontSize, PageEAlign align, int textStyle, float weight) => Add($"{align} {fontSize} style {textStyle}: {text}", fontSize);

            IPageLine Add(string unit, int fontSize)
            {
                units.Add(unit);
                Height = Math.Max(Height, fontSize);
                return this;
            }
        }
    }
}
