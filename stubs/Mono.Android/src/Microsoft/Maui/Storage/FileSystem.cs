// Stand-in for the Android-only member of Microsoft.Maui.Storage.FileSystem (Essentials): the app's files folder.
namespace Microsoft.Maui.Storage
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Android.App.Application.Context.FilesDir.Path;
    }
}
