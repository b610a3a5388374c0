using AndroidHost;
using Infrastructure.Data.SQLite.Pos.DB;
using Microsoft.Data.Sqlite;
using Presentation.Utils;

namespace Pos.Tests.App
{
    /// <summary>
    /// What the device gives the app besides taps and typing: paired Bluetooth devices, a picked
    /// document, hardware keys, the PAX rear scanner and the app leaving the foreground.
    /// </summary>
    public partial class AppTests
    {
        /// <summary>
        /// Ends the app with quit and starts it again as a new process: nothing of the last run is
        /// kept but the device's data folder (a new process has no settings service yet).
        /// </summary>
        private string Restart(params string[] options)
        {
            Do("quit");
            EndTheApp();
            ForgetTheProcess();
            return Start(options);
        }

        [Fact]
        public void BluetoothPrinterIsChosenFromThePairedDevices()
        {
            Start("--bluetooth", "00:11:62:00:00:07=ZQ520 Counter");
            Login("102", "2345");
            Assert.Contains("ZQ520 Counter]", Do("tap-row left_drawer 7", "tap-row printerSpinner 2"));

            Do("tap-row printBluetoothSpinner " + (Device.BondedBluetoothDevices.Count - 1));
            Assert.Contains("printBluetoothSpinner Spinner \"ZQ520 Counter\"", Do("tap-row left_drawer 8", "tap-row left_drawer 7"));
            Device.BondedBluetoothDevices.Remove("00:11:62:00:00:07");
        }

        [Fact]
        public void DatabaseIsImportedFromThePickedFile()
        {
            string picked = Path.Combine(folder, "picked.db3");
            using (var db = new SqliteConnection("Data Source=" + picked + ";Pooling=False"))
            {
                db.Open();
                new SqliteCommand("CREATE TABLE Imported (Id TEXT)", db).ExecuteNonQuery();
            }
            Start();
            Login("102", "2345");
            Until("OnCreate", "tap-row left_drawer 8");

            Assert.Contains("document picker", Do("tap action_import_db"));
            Do("pick " + picked);
            Assert.Equal(File.ReadAllBytes(picked), File.ReadAllBytes(SqliteHelper.DatabaseFilePath));

            // A file that can't be read leaves the database as it was.
            Do("tap action_import_db");
            Assert.Contains("Something went wrong.", Do("pick " + Path.Combine(folder, "missing.db3")));
            Assert.Equal(File.ReadAllBytes(picked), File.ReadAllBytes(SqliteHelper.DatabaseFilePath));
        }

        [Fact]
        public void VolumeKeyScansWithThePaxRearScanner()
        {
            // As the device program does; the settings service is made when the app starts, with
            // the terminal the device is provisioned with.
            Device.Commands["rear-scan"] = Com.Pax.Dal.TerminalScanner.Rear.Present;
            Start("--pref", "SelectedExternalAccessory=51");
            Login("102", "2345");
            Until(screen => AppData.SettingsService.ConnectionInitialized, "tap-row left_drawer 1");

            Assert.Contains("[0] \"Tea\"", Until("[0] \"Tea\"", "key VolumeDown", "rear-scan 5690000400102"));
        }

        [Fact]
        public void OpenSaleIsKeptWhenTheAppEndsAndTakenUpAtTheNextStart()
        {
            Start();
            Login("102", "2345");
            Do("tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem");

            Restart();
            Login("102", "2345");
            Assert.Contains("[0] \"Coffee\"", Until("[0] \"Coffee\"", "tap-row left_drawer 1"));
        }
    }
}
