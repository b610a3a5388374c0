// Not an Android type: the device's own state that the stand-in reads (the app's data folder, package name,
// granted permissions). The device (stubs/AndroidHost) and tests set it.
namespace AndroidHost
{
    public static partial class Device
    {
        static string dataDirectory;

        // The app's data folder (/data/data/<package> on Android).
        public static string DataDirectory
        {
            get => dataDirectory ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PosDevice", PackageName);
            set => dataDirectory = value;
        }

        public static string PackageName { get; set; } = "app";

        internal static string Folder(string name)
        {
            string path = Path.Combine(DataDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
