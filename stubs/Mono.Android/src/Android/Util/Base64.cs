// Stand-in for Android.Util.Base64 of Mono.Android.
namespace Android.Util
{
    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags) => Convert.FromBase64String(str);
    }
}
