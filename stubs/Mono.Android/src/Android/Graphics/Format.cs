// Stand-in for Android.Graphics.Format of Mono.Android.
namespace Android.Graphics
{
    public enum Format
    {
        Translucent = -3
    }
}
