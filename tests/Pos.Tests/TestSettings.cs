using System.Runtime.CompilerServices;

// The app keeps process-wide state (the database path, device logs), so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pos.Tests
{
    internal static class TestSettings
    {
        // Plugins keep their settings in the device's preferences: tests keep theirs apart from the device's own.
        [ModuleInitializer]
        internal static void KeepTheDeviceApart() => AndroidHost.Device.DataDirectory = Directory.CreateTempSubdirectory("postests").FullName;
    }
}
