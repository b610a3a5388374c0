// Stand-in for AndroidX.Fragment.App.FragmentActivity (Xamarin.AndroidX.Fragment): its fragments follow its
// lifecycle and menu.
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager supportFragmentManager;

        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(() => this, () => Content);

        public virtual void OnAttachFragment(Fragment fragment)
        {
        }

        IEnumerable<Fragment> AllFragments => SupportFragmentManager.Fragments.SelectMany(f => f.WithChildren()).ToList();

        internal override void Perform(string step, object arg = null)
        {
            if (step == "pause")
            {
                SupportFragmentManager.Dispatch(false);
            }
            // On destroy each fragment is only paused and taken out; unlike in the library, no
            // fragment destroy callbacks run.
            if (step == "destroy")
            {
                SupportFragmentManager.Fragments.ToList().ForEach(SupportFragmentManager.Remove);
            }
            base.Perform(step, arg);
            if (step == "resume")
            {
                SupportFragmentManager.Dispatch(true);
            }
        }

        internal override void CreateOptionsMenu(IMenu menu)
        {
            OnCreateOptionsMenu(menu);
            foreach (var fragment in AllFragments.Where(f => f.HasOptionsMenu))
            {
                fragment.OnCreateOptionsMenu(menu, MenuInflater);
            }
        }

        internal override bool SelectOptionsItem(IMenuItem item) => OnOptionsItemSelected(item) || AllFragments.Any(f => f.HasOptionsMenu && f.OnOptionsItemSelected(item));
    }
}
