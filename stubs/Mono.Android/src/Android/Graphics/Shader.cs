// Stand-in for Android.Graphics.Shader of Mono.Android.
namespace Android.Graphics
{
    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp = 0,
            Repeat = 1,
            Mirror = 2
        }
    }
}
