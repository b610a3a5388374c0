// Stand-in for AndroidX.RecyclerView.Widget.LinearLayoutManager (Xamarin.AndroidX.RecyclerView).
using Android.Content;

namespace AndroidX.RecyclerView.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        /// <summary>
        /// The context is ignored, and nothing is laid out.
        /// </summary>
        public LinearLayoutManager(Context context)
        {
        }
    }
}
