// Stand-in for Android.Content.ISharedPreferencesEditor of Mono.Android.
namespace Android.Content
{
    /// <summary>
    /// Lacks Android's float, long and string-set putters.
    /// </summary>
    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }
}
