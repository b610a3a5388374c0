// Stand-in for AndroidX.Core.View.GravityCompat (Xamarin.AndroidX.Core).
namespace AndroidX.Core.View
{
    public class GravityCompat : Java.Lang.Object
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }
}
