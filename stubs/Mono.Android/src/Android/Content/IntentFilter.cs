// Stand-in for Android.Content.IntentFilter of Mono.Android.
namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();
        internal readonly List<string> Categories = new List<string>();

        public void AddAction(string action) => Actions.Add(action);

        public void AddCategory(string category) => Categories.Add(category);

        // As Android matches: the action is one of the filter's, and every category of the intent is one of the filter's.
        internal bool Matches(Intent intent) => Actions.Contains(intent.Action) && (intent.Categories ?? new List<string>()).All(Categories.Contains);
    }
}
