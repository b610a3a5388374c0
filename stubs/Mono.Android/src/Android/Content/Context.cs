// Stand-in for Android.Content.Context of Mono.Android. The folders sit under the device's data folder;
// activities, broadcasts and system services go through the device (AndroidHost.Device).
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string BluetoothService = "bluetooth";
        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => AndroidHost.Device.PackageName;

        public virtual Resources Resources => Resources.System;

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Java.IO.File FilesDir => new Java.IO.File(AndroidHost.Device.Folder("files"));

        public virtual Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(AndroidHost.Device.Folder(Path.Combine("external", type ?? "")));

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Android.App.SharedPreferencesImpl.Open(name);

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(attrs);

        public virtual Java.Lang.Object GetSystemService(string name) => AndroidHost.Device.GetSystemService(this, name);

        public virtual Permission CheckSelfPermission(string permission) => AndroidHost.Device.CheckPermission(permission);

        public virtual void StartActivity(Intent intent) => AndroidHost.Device.StartActivity(intent, null);

        public virtual void SendBroadcast(Intent intent) => AndroidHost.Device.SendBroadcast(intent);

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => AndroidHost.Device.RegisterReceiver(this, receiver, filter);

        /// <summary>
        /// The flags are ignored here. Android uses them to decide whether other apps may send to
        /// the receiver.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags) => AndroidHost.Device.RegisterReceiver(this, receiver, filter);

        public void UnregisterReceiver(BroadcastReceiver receiver) => AndroidHost.Device.UnregisterReceiver(receiver);
    }
}
