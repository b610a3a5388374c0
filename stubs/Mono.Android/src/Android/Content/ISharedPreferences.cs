// Stand-in for Android.Content.ISharedPreferences of Mono.Android.
namespace Android.Content
{
    /// <summary>
    /// Lacks Android's float, long and string-set getters and its change listeners.
    /// </summary>
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
    }
}
