// Not an Android type: the device's screen and input. It starts the app as Android does (the [Application]
// class, then the MainLauncher activity), takes one command a line and prints the screen after each:
// the activity with its menu and views (id, type, text or state, list rows), dialogs, and what happened once
// (toasts, permission answers).
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public static partial class Device
    {
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static XElement manifest;

        internal static void Show(Dialog dialog) => dialogs.Add(dialog);

        internal static void Hide(Dialog dialog) => dialogs.Remove(dialog);

        // The commands the device program adds (for the devices in stubs/Devices, which this project can't
        // reference), by name, each given the rest of the line.
        public static Dictionary<string, Action<string>> Commands { get; } = new Dictionary<string, Action<string>>();

        // The console device: dotnet run --project stubs/AndroidHost -- [--pref key=value ...]
        // [--bluetooth address=name ...] [--extra key=value ...] [--script file]
        public static int Main(string[] args, Assembly app, TextReader input, TextWriter output)
        {
            var prefs = new List<string>();
            var extras = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--pref")
                {
                    prefs.Add(args[i + 1]);
                }
                else if (args[i] == "--bluetooth")
                {
                    // A paired Bluetooth device.
                    BondedBluetoothDevices[args[i + 1].Split('=', 2)[0]] = args[i + 1].Split('=', 2).Last();
                }
                else if (args[i] == "--extra")
                {
                    // An extra on the launcher intent, as another app starting this one puts it.
                    extras.Add(args[i + 1]);
                }
                else if (args[i] == "--script")
                {
                    input = File.OpenText(args[i + 1]);
                }
            }
            ReadManifest(app);
            var editor = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(null).Edit();
            prefs.ForEach(p => editor.PutString(p.Split('=', 2)[0], p.Split('=', 2)[1]));
            editor.Commit();
            output.WriteLine(Start(app, extras.ToArray()));
            for (string line = ""; UiThread.Crash == null && line.Trim() != "quit" && (line = input.ReadLine()) != null;)
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                {
                    output.WriteLine("> " + line.Trim());
                    output.WriteLine(Execute(line.Trim()));
                }
            }
            return UiThread.Crash == null ? 0 : 1;
        }

        // Ends the app and forgets the device's state (tests run the app more than once).
        public static void Reset()
        {
            UiThread.Run(() =>
            {
                stack.AsEnumerable().Reverse().ToList().ForEach(Destroy);
                dialogs.Clear();
                receivers.Clear();
                // Android calls OnTerminate only in emulated processes, never on a real device;
                // this reset always calls it.
                App?.OnTerminate();
                granted.Clear();
                Events.Clear();
                picker = null;
                App = null;
                Application.Context = null;
                manifest = null;
            });
            UiThread.Crash = null;
        }

        static void ReadManifest(Assembly app)
        {
            using var stream = app.GetManifestResourceStream("AndroidManifest.xml");
            manifest = stream != null ? XDocument.Load(stream).Root : null;
            PackageName = (string)manifest?.Attribute("package") ?? PackageName;
        }

        // The manifest's attribute of an activity (names are written as the lower-case namespace and the class).
        static string Manifest(Type activity, string attribute) => (string)manifest?.Descendants("activity")
            .FirstOrDefault(a => string.Equals((string)a.Attribute(ResourceTable.AndroidNs + "name"), activity.FullName, StringComparison.OrdinalIgnoreCase))
            ?.Attribute(ResourceTable.AndroidNs + attribute);

        // Starts the app; extras (key=value) go on the launcher intent.
        public static string Start(Assembly app, params string[] extras)
        {
            if (manifest == null)
            {
                ReadManifest(app);
            }
            UiThread.Run(() =>
            {
                var type = app.GetTypes().FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false));
                // The [Application] class needs a parameterless constructor here, where
                // Mono.Android builds it through its (IntPtr, JniHandleOwnership) constructor.
                App = type != null ? (Application)Activator.CreateInstance(type, true) : new Application();
                Application.Context = App;
                App.OnCreate();
                var launcher = app.GetTypes().First(t => t.GetCustomAttributes<ActivityAttribute>(false).Any(a => a.MainLauncher));
                Launch(WithExtras(new Intent(App, launcher).SetAction(Intent.ActionMain), extras), null);
            });
            return Settle();
        }

        // Extras given as key=value (start options, a broadcast's) put on the intent.
        static Intent WithExtras(Intent intent, IEnumerable<string> extras)
        {
            foreach (var extra in extras)
            {
                intent.PutExtra(extra.Split('=', 2)[0], extra.Split('=', 2).Last());
            }
            return intent;
        }

        // Runs one command as a user would and gives the screen after it.
        public static string Execute(string command)
        {
            string[] words = command.Split(' ', 3);
            string result = null;
            if (words[0] == "wait")
            {
                Thread.Sleep(int.Parse(words[1]));
            }
            else if (words[0] == "quit")
            {
                LeaveForeground();
            }
            else if (words[0] != "screen")
            {
                UiThread.Run(() =>
                {
                    // Every command except wait, quit and screen first sends the activity a
                    // touch-down, even a key or a broadcast, which on a device touches nothing.
                    Top?.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
                    result = Act(words);
                });
            }
            return (result != null ? result + "\n" : "") + Settle();
        }

        static string Act(string[] words)
        {
            var view = words.Length > 1 ? Find(words[1]) : null;
            switch (words[0])
            {
                case "type" when view is TextView text:
                    Top.CurrentFocus = text;
                    // The whole text is set in one change, so watchers see one round of calls, not
                    // one per typed character as with a keyboard.
                    text.Text = words.Length > 2 ? words[2] : "";
                    return null;
                case "tap" when view is EditText edit:
                    edit.PerformEditorAction(Android.Views.InputMethods.ImeAction.Done);
                    return null;
                case "tap" when view != null:
                    view.PerformClick();
                    return null;
                case "tap":
                    var item = words[1] == "home" ? new Android.Views.MenuItem(Top, Android.Resource.Id.Home, "home") : Top?.OptionsMenu?.FindItem(ResourceTable.IdOf("id/" + words[1]));
                    if (item == null)
                    {
                        return "no view " + words[1];
                    }
                    Top.SelectOptionsItem(item);
                    return null;
                case "tap-row" when words[1] == "popup":
                    return dialogs.LastOrDefault()?.PressButton(words[2]) == true ? null : "no popup row " + words[2];
                case "tap-row":
                    int n = int.Parse(words[2]);
                    switch (view)
                    {
                        case AndroidX.RecyclerView.Widget.RecyclerView list when n < list.Rows.Count:
                            list.Rows[n].ItemView.PerformClick();
                            return null;
                        case Spinner spinner when n < spinner.Count:
                            spinner.SetSelection(n);
                            return null;
                        case Google.Android.Material.Tabs.TabLayout tabs when n < tabs.TabCount:
                            tabs.SelectTab(n);
                            return null;
                    }
                    return "no row " + n + " in " + words[1];
                case "broadcast" when words.Length > 1:
                    // What another app sends, such as a scanner wedge: broadcast <action> [key=value ...]
                    SendBroadcast(WithExtras(new Intent(words[1]), words.Length > 2 ? words[2].Split(' ') : new string[0]));
                    return null;
                case "key":
                    // A hardware key (key VolumeDown): no view here takes keys, so the activity gets it.
                    if (!Enum.TryParse(words[1], true, out Keycode code))
                    {
                        return "no key " + words[1];
                    }
                    Top?.OnKeyDown(code, new KeyEvent(KeyEventActions.Down, code));
                    return null;
                case "pick" when picker != null:
                    // The document picker answers with the file: pick <file>
                    Pick(Result.Ok, new Intent().SetData(Android.Net.Uri.Parse("file://" + Path.GetFullPath(string.Join(" ", words.Skip(1))))));
                    return null;
                case "pick":
                    return "no document picker open";
                case var name when Commands.TryGetValue(name, out var run):
                    run(string.Join(" ", words.Skip(1)));
                    return null;
                case "button":
                    return dialogs.LastOrDefault()?.PressButton(words[1]) == true ? null : "no " + words[1] + " button";
                case "back":
                    if (picker != null)
                    {
                        Pick(Result.Canceled, null);
                    }
                    else if (dialogs.Count > 0)
                    {
                        if (dialogs.Last().Cancelable)
                        {
                            dialogs.Last().Cancel();
                        }
                    }
                    else
                    {
                        Top?.OnBackPressed();
                    }
                    return null;
            }
            return view == null && words.Length > 1 ? "no view " + words[1] : "unknown command: " + string.Join(" ", words);
        }

        // The view with the id name in the top window (the last dialog, else the activity); name:n picks the n-th
        // view with that id there (0 the first).
        static View Find(string name)
        {
            string[] parts = name.Split(':');
            int id = ResourceTable.IdOf("id/" + parts[0]);
            if (id == 0)
            {
                return null;
            }
            int n = parts.Length > 1 && int.TryParse(parts[1], out int index) ? index : 0;
            return dialogs.AsEnumerable().Reverse().Select(d => d.Content).Append(Top?.Content)
                .Select(root => WithId(root, id).ElementAtOrDefault(n)).FirstOrDefault(v => v != null);
        }

        static IEnumerable<View> WithId(View view, int id)
        {
            var own = view?.Id == id ? new[] { view } : Enumerable.Empty<View>();
            return view is ViewGroup group ? own.Concat(Enumerable.Range(0, group.ChildCount).SelectMany(i => WithId(group.GetChildAt(i), id))) : own;
        }

        // Lets the app finish what the last input started, then prints the screen.
        static string Settle()
        {
            UiThread.WaitIdle();
            if (UiThread.Crash != null)
            {
                return "crash: " + UiThread.Crash;
            }
            string screen = null;
            UiThread.Run(() => screen = Screen());
            return screen;
        }

        static string Screen()
        {
            var text = new StringBuilder();
            var top = Top;
            text.Append("== ").Append(top == null ? "(no activity)" : top.GetType().Name);
            if (top?.Title != null)
            {
                text.Append(" \"").Append(top.Title).Append('"');
            }
            if (top?.Window.Flags.HasFlag(WindowManagerFlags.KeepScreenOn) == true)
            {
                text.Append(" [keep screen on]");
            }
            text.AppendLine();
            var menu = top?.OptionsMenu as Android.Views.Menu;
            if (menu?.Items.Count > 0)
            {
                text.AppendLine("  menu: " + string.Join(", ", menu.Items.Select(i => Name(i.ItemId) + " \"" + i.Title + "\"")));
            }
            if (top?.Content != null)
            {
                Write(text, top.Content, "  ");
            }
            foreach (var overlay in (top?.WindowManager as WindowManagerImpl)?.Views ?? new List<View>())
            {
                text.AppendLine("  overlay: " + string.Join(" | ", States(overlay)));
            }
            foreach (var dialog in dialogs)
            {
                text.AppendLine(dialog.Describe());
                if (dialog.Content != null)
                {
                    Write(text, dialog.Content, "  ");
                }
            }
            if (picker != null)
            {
                text.AppendLine("document picker: pick <file> or back");
            }
            lock (Events)
            {
                Events.ForEach(e => text.AppendLine(e));
                Events.Clear();
            }
            return text.ToString().TrimEnd();
        }

        static string Name(int id) => ResourceTable.NameOf(id)?.Substring(3) ?? "-";

        static void Write(StringBuilder text, View view, string indent)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            string state = view.Describe();
            if (view.Id > 0 && ResourceTable.NameOf(view.Id) != null || state != null)
            {
                text.Append(indent).Append(Name(view.Id)).Append(' ').Append(view.GetType().Name);
                text.Append(state != null ? " " + state : "").AppendLine(view.Enabled ? "" : " (disabled)");
            }
            if (view is AndroidX.RecyclerView.Widget.RecyclerView list)
            {
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    text.Append(indent).Append("  [").Append(i).Append("] ").AppendLine(string.Join(" | ", States(list.Rows[i].ItemView)));
                }
            }
            else if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Write(text, group.GetChildAt(i), indent);
                }
            }
        }

        static IEnumerable<string> States(View view)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return Enumerable.Empty<string>();
            }
            var own = view.Describe() is string state ? new[] { state } : Enumerable.Empty<string>();
            return view is ViewGroup group ? own.Concat(Enumerable.Range(0, group.ChildCount).SelectMany(i => States(group.GetChildAt(i)))) : own;
        }
    }
}
