// Stand-in for AndroidX.Fragment.App.FragmentManager (Xamarin.AndroidX.Fragment): the fragments of an activity
// (or of a parent fragment), each in its container view.
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly Func<FragmentActivity> activity;
        readonly Func<View> root;
        internal readonly List<Fragment> Fragments = new List<Fragment>();

        internal FragmentManager(Func<FragmentActivity> activity, Func<View> root)
        {
            this.activity = activity;
            this.root = root;
        }

        internal FragmentActivity Activity => activity();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => Fragments.LastOrDefault(f => f.FragmentTag == tag);

        internal ViewGroup Container(int containerId) => containerId == 0 ? null : root()?.FindViewById(containerId) as ViewGroup;

        /// <summary>
        /// Creation, view building and resuming all happen at once here; in the library a committed
        /// transaction runs later on the main thread unless CommitNow is used.
        /// </summary>
        internal void Add(Fragment fragment, ViewGroup container, string tag)
        {
            fragment.Manager = this;
            fragment.FragmentTag = tag;
            Fragments.Add(fragment);
            Activity.OnAttachFragment(fragment);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(LayoutInflater.From(Activity), container, null);
            if (fragment.View != null)
            {
                container?.AddView(fragment.View);
            }
            if (Activity.Resumed)
            {
                fragment.Resume();
                if (fragment.HasOptionsMenu)
                {
                    Activity.InvalidateOptionsMenu();
                }
            }
        }

        /// <summary>
        /// No stop or destroy callbacks run on removal, unlike in the library.
        /// </summary>
        internal void Remove(Fragment fragment)
        {
            fragment.Pause();
            if (fragment.View?.Parent is ViewGroup parent)
            {
                parent.RemoveView(fragment.View);
            }
            Fragments.Remove(fragment);
        }

        internal void Dispatch(bool resume)
        {
            foreach (var fragment in Fragments.ToList())
            {
                if (resume)
                {
                    fragment.Resume();
                }
                else
                {
                    fragment.Pause();
                }
            }
        }
    }
}
