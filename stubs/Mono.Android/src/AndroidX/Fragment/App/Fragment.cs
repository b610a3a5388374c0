// Stand-in for AndroidX.Fragment.App.Fragment (Xamarin.AndroidX.Fragment): its view is built by OnCreateView
// and put in its container; its lifecycle follows the activity (see FragmentManager).
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal FragmentManager Manager;
        internal string FragmentTag;
        internal bool Resumed;
        FragmentManager childFragmentManager;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentActivity Activity => Manager?.Activity;

        public Context Context => Activity;

        public Bundle Arguments { get; set; }

        public Resources Resources => Activity.Resources;

        public View View { get; internal set; }

        public bool HasOptionsMenu { get; set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);

        public FragmentManager ChildFragmentManager => childFragmentManager ??= new FragmentManager(() => Activity, () => View);

        public string GetString(int resId) => Activity.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Activity.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            AndroidHost.Device.StartActivity(intent, (code, data) => OnActivityResult(requestCode, (int)code, data));
        }

        /// <summary>
        /// The contract is ignored and registration works at any time, while the library throws if
        /// a fragment registers after it is created.
        /// </summary>
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback) => new ActivityResultLauncher(contract, callback);

        /// <summary>
        /// Only OnCreate, OnCreateView, OnResume and OnPause are called here; the library's other
        /// lifecycle callbacks, such as OnAttach, OnViewCreated, OnStart, OnStop and OnDestroy, are
        /// not declared.
        /// </summary>
        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        internal void Resume()
        {
            if (!Resumed)
            {
                Resumed = true;
                OnResume();
                childFragmentManager?.Dispatch(true);
            }
        }

        internal void Pause()
        {
            if (Resumed)
            {
                childFragmentManager?.Dispatch(false);
                Resumed = false;
                OnPause();
            }
        }

        internal IEnumerable<Fragment> WithChildren() => new[] { this }.Concat(childFragmentManager?.Fragments.SelectMany(f => f.WithChildren()) ?? Enumerable.Empty<Fragment>());
    }
}
