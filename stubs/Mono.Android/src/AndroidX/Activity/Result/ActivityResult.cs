// Stand-in for AndroidX.Activity.Result.ActivityResult (Xamarin.AndroidX.Activity).
using Android.Content;

namespace AndroidX.Activity.Result
{
    public class ActivityResult : Java.Lang.Object
    {
        public ActivityResult(int resultCode, Intent data)
        {
            ResultCode = resultCode;
            Data = data;
        }

        public int ResultCode { get; }

        public Intent Data { get; }
    }
}
