// Stand-in for Android.App.Activity of Mono.Android. The device (AndroidHost.Device) keeps the back stack and
// runs the lifecycle; the content view is built from the layout files.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        internal View Content;
        internal IMenu OptionsMenu;
        internal Action<Result, Intent> OnResult;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool Started;
        internal bool Resumed;
        internal bool Destroyed;
        readonly Binder token = new Binder();
        Window window;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public Intent Intent { get; set; }

        public Application Application => AndroidHost.Device.App;

        public bool IsFinishing { get; internal set; }

        public Window Window => window ??= new Window(this);

        public IWindowManager WindowManager => Window.WindowManager;

        public ScreenOrientation RequestedOrientation { get; set; }

        /// <summary>
        /// Always 1 in this stub, where the device runs one task; on Android the system assigns the
        /// task's id.
        /// </summary>
        public int TaskId => 1;

        public string Title { get; set; }

        // The field the user last typed into (the device sets it).
        public View CurrentFocus { get; internal set; }

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Content = view;
            view.Token = token;
        }

        public View FindViewById(int id) => Content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void Finish() => AndroidHost.Device.Finish(this);

        public override void StartActivity(Intent intent) => AndroidHost.Device.StartActivity(intent, null);

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            AndroidHost.Device.StartActivity(intent, (code, data) => OnActivityResult(requestCode, code, data));
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void RunOnUiThread(Action action)
        {
            if (AndroidHost.UiThread.IsCurrent)
            {
                action();
            }
            else
            {
                AndroidHost.UiThread.Post(action);
            }
        }

        public virtual void InvalidateOptionsMenu() => AndroidHost.UiThread.Post(() => AndroidHost.Device.CreateOptionsMenu(this));

        public virtual void OnBackPressed() => Finish();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;

        // The views laid over the activity get the touch first, the last added on top.
        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            ((WindowManagerImpl)WindowManager).Views.AsEnumerable().Reverse().ToList().Any(v => v.DispatchTouchEvent(ev));
            // Always true, even when no view took the touch; Android's Activity returns whether
            // the window or OnTouchEvent consumed the event.
            return true;
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        // The lifecycle steps as the device calls them; fragments follow their activity.
        internal virtual void Perform(string step, object arg = null)
        {
            switch (step)
            {
                // The saved state is always null here, unlike Android, which hands a re-created
                // activity its saved Bundle; OnPostCreate below gets null too.
                case "create": OnCreate(null); break;
                case "start": Started = true; OnStart(); break;
                case "postcreate": OnPostCreate(null); break;
                case "resume": OnResume(); Resumed = true; OnPostResume(); break;
                case "pause": Resumed = false; OnPause(); break;
                case "stop": Started = false; OnStop(); break;
                case "destroy": Destroyed = true; OnDestroy(); break;
                // This stub replaces Intent before OnNewIntent runs; on Android, Intent keeps
                // returning the original until the activity sets the new one itself.
                case "newintent": Intent = (Intent)arg; OnNewIntent((Intent)arg); break;
                case "focus": OnWindowFocusChanged((bool)arg); break;
            }
        }

        internal virtual bool SelectOptionsItem(IMenuItem item) => OnOptionsItemSelected(item);

        internal virtual void CreateOptionsMenu(IMenu menu)
        {
            OnCreateOptionsMenu(menu);
        }
    }
}
