// Stand-in for Android.Content.Intent of Mono.Android: action, data link, flags and extras.
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionCloseSystemDialogs = "android.intent.action.CLOSE_SYSTEM_DIALOGS";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        // The activity (or receiver) class the intent names.
        internal Type Component { get; private set; }

        public string Type { get; private set; }

        public ICollection<string> Categories { get; private set; }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// The type is left as set, whereas Android's SetData clears any type set before.
        /// </summary>
        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// The data is left as set, whereas Android's SetType clears any data set before.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        /// <summary>
        /// A category added twice is kept twice, whereas Android's category set holds each one
        /// once.
        /// </summary>
        public Intent AddCategory(string category)
        {
            (Categories ??= new List<string>()).Add(category);
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        Intent Put(Action<Bundle> put)
        {
            put(extras ??= new Bundle());
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(b => b.PutString(name, value));

        public Intent PutExtra(string name, bool value) => Put(b => b.PutBoolean(name, value));

        public Intent PutExtra(string name, int value) => Put(b => b.PutInt(name, value));

        public Intent PutExtras(Bundle extras) => Put(b => b.PutAll(extras));

        public string GetStringExtra(string name) => extras?.GetString(name);

        public ActivityFlags Flags { get; private set; }

        // Null while the intent carries no extras, as on Android.
        public Bundle Extras => extras;

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            (extras ??= new Bundle()).PutParcelable(name, value);
            return this;
        }
    }
}
