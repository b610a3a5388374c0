// Stand-in for Android.Views.InputMethods.InputMethodManager of Mono.Android: the device has no on-screen keyboard.
using Android.OS;

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;

        public void ShowSoftInput(View view, ShowFlags flags)
        {
        }
    }
}
