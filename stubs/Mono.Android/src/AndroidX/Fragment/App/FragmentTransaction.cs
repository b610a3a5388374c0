// Stand-in for AndroidX.Fragment.App.FragmentTransaction (Xamarin.AndroidX.Fragment): the steps run on the UI
// thread after Commit, as on Android.
namespace AndroidX.Fragment.App
{
    /// <summary>
    /// Not all of a transaction's steps run at Commit; they run later, on the UI thread.
    /// </summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> steps = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            steps.Add(() =>
            {
                var container = manager.Container(containerViewId);
                manager.Fragments.Where(f => f.View != null && f.View.Parent == container).ToList().ForEach(manager.Remove);
                manager.Add(fragment, container, tag);
            });
            return this;
        }

        public int Commit()
        {
            AndroidHost.UiThread.Post(() => steps.ForEach(step => step()));
            // Always gives 0, where AndroidX gives a negative number for a transaction not added
            // to the back stack.
            return 0;
        }
    }
}
