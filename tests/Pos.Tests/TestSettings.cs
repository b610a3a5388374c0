using System.Runtime.CompilerServices;

// The app keeps process-wide state (the database path, device logs), so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pos.Tests
{
    internal static class TestSettings
    {
        // Plugins keep their settings in the device's preferences: tests keep theirs apart from the device's own.
        // The app's calls to the server block pool threads while the server, in the same process, needs others
        // to answer: the pool starts with enough for both, even on two cores.
        [ModuleInitializer]
        internal static void Prepare()
        {
            AndroidHost.Device.DataDirectory = Directory.CreateTempSubdirectory("postests").FullName;
            ThreadPool.SetMinThreads(32, 32);
        }
    }
}
