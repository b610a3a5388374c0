// Stand-in for AndroidX.Fragment.App.FragmentActivity (Xamarin.AndroidX.Fragment): its fragments follow its
// lifecycle and menu; Back first undoes a fragment transaction put on the back stack.
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        FragmentManager supportFragmentManager;

        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(() => this, () => Content);

        public virtual void OnAttachFragment(Fragment fragment)
        {
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        IEnumerable<Fragment> AllFragments => SupportFragmentManager.Fragments.SelectMany(f => f.WithChildren()).ToList();

        internal override void Perform(string step, object arg = null)
        {
            if (step == "pause")
            {
                SupportFragmentManager.Dispatch(false);
            }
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
            OnPrepareOptionsMenu(menu);
        }

        internal override bool SelectOptionsItem(IMenuItem item) => OnOptionsItemSelected(item) || AllFragments.Any(f => f.HasOptionsMenu && f.OnOptionsItemSelected(item));
    }
}
