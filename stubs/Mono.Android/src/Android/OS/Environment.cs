// Stand-in for Android.OS.Environment of Mono.Android.
namespace Android.OS
{
    public sealed class Environment
    {
        public static string DirectoryDocuments => "Documents";
    }
}
