// Stand-in for AndroidX.Fragment.App.FragmentTransaction (Xamarin.AndroidX.Fragment): the steps run on the UI
// thread after Commit, as on Android; with AddToBackStack, Back undoes them.
namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Func<Action>> steps = new List<Func<Action>>();
        bool addToBackStack;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            steps.Add(() =>
            {
                manager.Add(fragment, manager.Container(containerViewId), tag);
                return () => manager.Remove(fragment);
            });
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            steps.Add(() =>
            {
                var container = manager.Container(containerViewId);
                var removed = manager.Fragments.Where(f => f.View != null && f.View.Parent == container).ToList();
                removed.ForEach(manager.Remove);
                manager.Add(fragment, container, tag);
                return () =>
                {
                    manager.Remove(fragment);
                    removed.ForEach(f => manager.Add(f, container, f.FragmentTag));
                };
            });
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            steps.Add(() =>
            {
                var container = fragment.View?.Parent as Android.Views.ViewGroup;
                manager.Remove(fragment);
                return () => manager.Add(fragment, container, fragment.FragmentTag);
            });
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            return this;
        }

        public int Commit()
        {
            AndroidHost.UiThread.Post(CommitNow);
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow()
        {
            var undo = steps.Select(step => step()).ToList();
            if (addToBackStack)
            {
                manager.PushBack(() => Enumerable.Reverse(undo).ToList().ForEach(u => u()));
            }
        }
    }
}
