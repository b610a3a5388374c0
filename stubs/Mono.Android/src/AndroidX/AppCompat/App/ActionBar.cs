// Stand-in for AndroidX.AppCompat.App.ActionBar (Xamarin.AndroidX.AppCompat).
namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        public float Elevation { get; set; } = 4;

        /// <summary>
        /// Does nothing here; in AppCompat it shows the up arrow on the home button.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }
    }
}
