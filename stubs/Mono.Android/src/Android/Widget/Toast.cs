// Stand-in for Android.Widget.Toast of Mono.Android: the device shows the text once on the next screen.
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));

        public void Show() => AndroidHost.Device.Event("toast: " + text);
    }
}
