// Stand-in for Android.Views.WindowManagerLayoutParams of Mono.Android.
using Android.Graphics;

namespace Android.Views
{
    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        /// <summary>
        /// Type, flags and format are ignored, where Android stores them.
        /// </summary>
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h)
        {
        }

        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int WindowAnimations { get; set; }
    }
}
