// Stand-in for Android.Views.ContextThemeWrapper of Mono.Android.
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
    }
}
