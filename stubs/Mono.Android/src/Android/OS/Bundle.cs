// Stand-in for Android.OS.Bundle of Mono.Android: named values, kept as given.
namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutAll(Bundle b)
        {
            foreach (var pair in b.values)
            {
                values[pair.Key] = pair.Value;
            }
        }

        public void PutString(string key, string value) => values[key] = value;

        public void PutInt(string key, int value) => values[key] = value;

        public void PutBoolean(string key, bool value) => values[key] = value;

        public string GetString(string key) => values.GetValueOrDefault(key) as string;

        public string GetString(string key, string defaultValue) => values.GetValueOrDefault(key) as string ?? defaultValue;

        public int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key) is int value ? value : defaultValue;

        public bool GetBoolean(string key, bool defaultValue = false) => values.GetValueOrDefault(key) is bool value ? value : defaultValue;

        public override string ToString() => "Bundle[{" + string.Join(", ", values.Select(x => x.Key + "=" + x.Value)) + "}]";

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public Java.Lang.Object GetParcelable(string key) => values.GetValueOrDefault(key) as Java.Lang.Object;

        public void PutParcelable(string key, IParcelable value) => values[key] = value;
    }
}
