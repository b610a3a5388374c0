// Not an Android type: the device's activity manager. It keeps the back stack and runs the lifecycle as
// Android does (the launching activity pauses, the new one is created, started and resumed, then the old one
// stops), delivers results, broadcasts and permission answers, and hands out the system services.
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidHost
{
    public static partial class Device
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        static readonly HashSet<string> granted = new HashSet<string>();
        static Action<Result, Intent> picker;
        static readonly ManualResetEventSlim trimmed = new ManualResetEventSlim();

        // What the device shows once on the next screen: toasts, permission answers, intents for other apps.
        internal static readonly List<string> Events = new List<string>();

        public static Application App { get; private set; }

        public static Activity Top => stack.LastOrDefault();

        // Device settings: the permissions the user refuses, and whether a network is up.
        public static HashSet<string> DeniedPermissions { get; } = new HashSet<string>();

        public static bool NetworkConnected { get; set; } = true;

        // Other apps installed on the device (payment apps), by the intent action they answer, each giving the
        // result the caller gets back.
        public static Dictionary<string, Func<Intent, (Result Code, Intent Data)>> ExternalApps { get; } = new Dictionary<string, Func<Intent, (Result, Intent)>>();

        internal static void Event(string text)
        {
            lock (Events)
            {
                Events.Add(text);
            }
        }

        internal static void StartActivity(Intent intent, Action<Result, Intent> onResult) => UiThread.Post(() => Launch(intent, onResult));

        static void Launch(Intent intent, Action<Result, Intent> onResult)
        {
            var type = intent.Component;
            var top = Top;
            if (type == null)
            {
                Event("intent: " + intent.Action + " " + intent.Data);
                if (!ExternalApps.TryGetValue(intent.Action ?? "", out var app))
                {
                    if (intent.Action == Intent.ActionOpenDocument)
                    {
                        // The system's document picker covers the caller until the user picks a file or goes back.
                        if (top?.Resumed == true)
                        {
                            top.Perform("pause");
                        }
                        picker = onResult;
                        return;
                    }
                    // An implicit intent that no installed app or picker answers just reports
                    // Canceled here, unlike Android, where starting an activity that no app
                    // handles throws ActivityNotFoundException.
                    onResult?.Invoke(Result.Canceled, null);
                    return;
                }
                // The other app covers the caller while it works, then hands its result back.
                if (top?.Resumed == true)
                {
                    top.Perform("pause");
                }
                var (code, data) = app(intent);
                onResult?.Invoke(code, data);
                if (top != null)
                {
                    Resume(top);
                }
                return;
            }
            var attribute = type.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().FirstOrDefault();
            bool singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop) || Manifest(type, "launchMode") == "singleTop";
            var existing = intent.Flags.HasFlag(ActivityFlags.ClearTop) ? stack.LastOrDefault(a => a.GetType() == type) : singleTop && top?.GetType() == type ? top : null;
            if (existing != null)
            {
                foreach (var above in stack.Skip(stack.IndexOf(existing) + 1).Reverse().ToList())
                {
                    Destroy(above);
                }
                if (singleTop)
                {
                    if (existing.Resumed)
                    {
                        existing.Perform("pause");
                    }
                    existing.Perform("newintent", intent);
                    Resume(existing);
                    return;
                }
                Destroy(existing);
                top = Top;
            }
            if (top?.Resumed == true)
            {
                top.Perform("pause");
            }
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            activity.OnResult = onResult;
            string label = attribute?.Label ?? Manifest(type, "label");
            activity.Title = label != null ? ResourceTable.Text(label) : null;
            stack.Add(activity);
            activity.Perform("create");
            if (activity.IsFinishing)
            {
                return;
            }
            activity.Perform("postcreate");
            Resume(activity);
            if (top != null && top != activity && top.Started)
            {
                top.Perform("stop");
            }
        }

        // The document picker closes: the caller gets its answer and comes back.
        static void Pick(Result code, Intent data)
        {
            var answer = picker;
            picker = null;
            answer?.Invoke(code, data);
            if (Top != null)
            {
                Resume(Top);
            }
        }

        // The app leaves the foreground (quit): its screen is paused and stopped and the application hears that its
        // UI is hidden. The device waits (at most 10 s) until the app has handled that (its base OnTrimMemory).
        static void LeaveForeground()
        {
            trimmed.Reset();
            UiThread.Run(() =>
            {
                var top = Top;
                if (top?.Resumed == true)
                {
                    top.Perform("pause");
                }
                if (top?.Started == true)
                {
                    top.Perform("stop");
                }
                App?.OnTrimMemory(TrimMemory.UiHidden);
            });
            if (App != null)
            {
                trimmed.Wait(10000);
            }
        }

        internal static void TrimMemoryHandled() => trimmed.Set();

        static void Resume(Activity activity)
        {
            if (!activity.Started)
            {
                activity.Perform("start");
            }
            if (!activity.Resumed)
            {
                activity.Perform("resume");
                if (activity.OptionsMenu == null)
                {
                    CreateOptionsMenu(activity);
                }
                activity.Perform("focus", true);
            }
        }

        internal static void CreateOptionsMenu(Activity activity)
        {
            var menu = new Android.Views.Menu(activity);
            activity.CreateOptionsMenu(menu);
            activity.OptionsMenu = menu;
        }

        static void Destroy(Activity activity)
        {
            activity.IsFinishing = true;
            if (activity.Resumed)
            {
                activity.Perform("pause");
            }
            if (activity.Started)
            {
                activity.Perform("stop");
            }
            stack.Remove(activity);
            activity.Perform("destroy");
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            UiThread.Post(() =>
            {
                if (!stack.Contains(activity))
                {
                    return;
                }
                bool wasTop = Top == activity;
                if (activity.Resumed)
                {
                    activity.Perform("pause");
                }
                stack.Remove(activity);
                activity.OnResult?.Invoke(activity.ResultCode, activity.ResultData);
                if (wasTop && Top != null)
                {
                    Resume(Top);
                }
                Destroy(activity);
            });
        }

        internal static void SendBroadcast(Intent intent)
        {
            lock (receivers)
            {
                foreach (var r in receivers.Where(r => r.Filter.Matches(intent)).ToList())
                {
                    UiThread.Post(() => r.Receiver.OnReceive(r.Context, intent));
                }
            }
        }

        internal static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                receivers.Add((context, receiver, filter));
            }
            // Always null in this stub, unlike Android, where registering returns the current
            // sticky broadcast that matches the filter, if there is one.
            return null;
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                {
                    // Android reports an unknown receiver with Java's IllegalArgumentException;
                    // this stub throws .NET's ArgumentException instead.
                    throw new ArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        /// <summary>
        /// Only permissions granted through RequestPermissions count here, unlike Android, where
        /// normal permissions declared in the manifest are granted at install.
        /// </summary>
        internal static Permission CheckPermission(string permission) => granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        // The user answers a permission request as the device's settings say.
        internal static void RequestPermissions(string[] permissions, Action<string[], Permission[]> answer)
        {
            UiThread.Post(() =>
            {
                // The answer follows DeniedPermissions alone, with no dialog, unlike Android,
                // which asks the user and stops asking after they choose not to be asked again.
                var results = permissions.Select(p => DeniedPermissions.Contains(p) ? Permission.Denied : Permission.Granted).ToArray();
                for (int i = 0; i < permissions.Length; i++)
                {
                    if (results[i] == Permission.Granted)
                    {
                        granted.Add(permissions[i]);
                    }
                    Event("permission " + permissions[i] + ": " + results[i].ToString().ToLowerInvariant());
                }
                answer(permissions, results);
            });
        }

        /// <summary>
        /// Only these three service names give a service in this stub; any other name gives null,
        /// where Android supplies many more system services.
        /// </summary>
        internal static Java.Lang.Object GetSystemService(Context context, string name) => name switch
        {
            Context.ConnectivityService => new Android.Net.ConnectivityManager(),
            Context.ActivityService => new ActivityManager(),
            Context.BluetoothService => new Android.Bluetooth.BluetoothManager(),
            _ => null
        };
    }
}
