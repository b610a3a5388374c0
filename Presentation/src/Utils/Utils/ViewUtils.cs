using Android.Views;

namespace Presentation.Utils.Utils
{
    public static class ViewUtils
    {
        public static View Inflate(LayoutInflater inflater, int layoutId, ViewGroup root)
        {
            return Inflate(inflater, layoutId, root, true);
        }

        /// <summary>
        /// Never attaches the view to root: callers add it themselves (fragments return it, lists
        /// hand it to a view holder). With useRootLayoutParams the view gets its layout
        /// parameters from root, as a list row needs.
        /// </summary>
        public static View Inflate(LayoutInflater inflater, int layoutId, ViewGroup root, bool useRootLayoutParams)
        {
            return inflater.Inflate(layoutId, useRootLayoutParams ? root : null, false);
        }
    }
}
