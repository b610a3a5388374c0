using Infrastructure.Data.SQLite.Pos.DB;
using Infrastructure.Replication.Pos;
using Plugin.Settings;

namespace Pos.Tests.Server
{
    /// <summary>
    /// Starts the back-office replacement in process on a free loopback port, points the app at it
    /// (the ServerUrl setting) and gives the app a fresh data folder and local database.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pos-server-tests-" + Guid.NewGuid().ToString("N"));
        private bool replicated;

        public OmniServer.Server Server { get; } = OmniServer.Server.Start("--urls", "http://127.0.0.1:0");

        public ServerFixture()
        {
            AndroidHost.Device.DataDirectory = folder;
            CrossSettings.Current.AddOrUpdateValue("ServerUrl", Server.Url);
            DB.CreateTables(folder);
        }

        /// <summary>
        /// Replicates in batches of 2, so the larger tables come in several pages.
        /// </summary>
        public void Replicate(bool full)
        {
            new Main("").ReplicateAll("test-device", "S0001", "P0001", full, 2);
            replicated = true;
        }

        public void EnsureReplicated()
        {
            if (!replicated)
            {
                Replicate(true);
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
