// Stand-in for AndroidX.AppCompat.App.AppCompatDelegate (Xamarin.AndroidX.AppCompat).
namespace AndroidX.AppCompat.App
{
    public abstract class AppCompatDelegate : Java.Lang.Object
    {
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }
}
