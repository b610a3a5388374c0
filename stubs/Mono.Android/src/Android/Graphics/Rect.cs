// Stand-in for Android.Graphics.Rect of Mono.Android.
namespace Android.Graphics
{
    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Divides toward zero, whereas Android shifts: a sum of -3 gives -1 here and -2 there.
        /// </summary>
        public int CenterX() => (Left + Right) / 2;

        public int CenterY() => (Top + Bottom) / 2;

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }
}
