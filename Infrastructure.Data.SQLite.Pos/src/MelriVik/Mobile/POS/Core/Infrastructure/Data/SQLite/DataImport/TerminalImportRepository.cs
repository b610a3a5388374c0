/*
 * Writes replicated terminal records into the local SQLite TERMINAL table. Save upserts the whole
 * batch inside one transaction, using a single prepared command whose parameter values are rebound
 * for each terminal. Terminals marked as deleted are removed on the same connection instead of
 * being upserted. Feature flags on each terminal are turned into individual columns. Save always
 * writes an empty LICENSE, so InsertLicenseKey has to run after it to set the license. Each public
 * method opens and closes its own connection.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using Microsoft.Data.Sqlite;
using System.Data;
using System.Linq;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TerminalImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE: if the new row breaks a uniqueness constraint, SQLite deletes the
        /// existing row and then inserts the new one. Every column is replaced as a result,
        /// including LICENSE.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO TERMINAL(
        ID,
        NAME,
        STOREID,
        EXITAFTEREACHTRANSACTION,
        AUTOLOGOFFTIMEOUT,
        EFTSTOREID,    
        SFTTERMINALID,    
        HARDWAREPROFILE,
        VISUALPROFILE,
        FUNCTIONALITYPROFILE,
        LICENSE,
        TERMINALTYPE,
        HOSPTYPEFILTER,
        DEFAULTHOSPTYPE,
        AUTOLOGOFFAFTERMIN,
        ALLOWOFFLINE,
        SENDRECEIPTINEMAIL,
        USELOYALTYSYSTEM,
        POSSHOWINVENTORY,
        SETTINGSPASSWORD,
        HIDEVOIDEDTRANSACTION) 
VALUES( @ID,
        @NAME,
        @STOREID,
        @EXITAFTEREACHTRANSACTION,
        @AUTOLOGOFFTIMEOUT,
        @EFTSTOREID,
        @SFTTERMINALID,       
        @HARDWAREPROFILE,
        @VISUALPROFILE,
        @FUNCTIONALITYPROFILE,
        @LICENSE,
        @TERMINALTYPE,
        @HOSPTYPEFILTER,
        @DEFAULTHOSPTYPE,
        @AUTOLOGOFFAFTERMIN,
        @ALLOWOFFLINE,
        @SENDRECEIPTINEMAIL,
        @USELOYALTYSYSTEM,
        @POSSHOWINVENTORY,
        @SETTINGSPASSWORD,
        @HIDEVOIDEDTRANSACTION)
";
        /// <summary>
        /// Clears every terminal row in a single statement on its own connection, with no explicit
        /// transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (var connection = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                connection.Open();

                using (var sqlCommand = new SqliteCommand("delete from TERMINAL", connection))
                {
                    sqlCommand.ExecuteNonQuery();
                }
                connection.Close();
            }
        }

        public void Save(List<ReplTerminal> terminals)
        {
            // A null or empty batch returns before any connection is opened.
            if (terminals == null || terminals.Count == 0)
                return;

            using (var connection = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                connection.Open();

                // Upserts and deletes commit together. If an exception escapes before Commit,
                // disposing the uncommitted transaction rolls it back and none of the batch is
                // kept.
                using (var tran = connection.BeginTransaction())
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        SqliteParameter parmId = new SqliteParameter("@ID", SqliteType.Text);
                        SqliteParameter parmName = new SqliteParameter("@NAME", SqliteType.Text);
                        SqliteParameter parmStoreId = new SqliteParameter("@STOREID", SqliteType.Text);
                        // The flag values bound below are .NET bools, which the provider stores as
                        // integers 0 and 1.
                        SqliteParameter parmExitAfterEachTransaction = new SqliteParameter("@EXITAFTEREACHTRANSACTION", DbType.Int16);
                        SqliteParameter parmAutoLogOffTimeOut = new SqliteParameter("@AUTOLOGOFFTIMEOUT", SqliteType.Integer);
                        SqliteParameter parmEfTStoreId = new SqliteParameter("@EFTSTOREID", SqliteType.Text);
                        SqliteParameter parmSFTTerminalId = new SqliteParameter("@SFTTERMINALID", SqliteType.Text);
                        SqliteParameter parmHardwareProfile = new SqliteParameter("@HARDWAREPROFILE", SqliteType.Text);
                        SqliteParameter parmVisualProfile = new SqliteParameter("@VISUALPROFILE", SqliteType.Text);
                        SqliteParameter parmFunctionalityProfile = new SqliteParameter("@FUNCTIONALITYPROFILE", SqliteType.Text);
                        SqliteParameter parmLicense = new SqliteParameter("@LICENSE", SqliteType.Text);
                        SqliteParameter parmTerminalType = new SqliteParameter("@TERMINALTYPE", SqliteType.Integer);
                        SqliteParameter parmHospTypeFilter = new SqliteParameter("@HOSPTYPEFILTER", SqliteType.Text);
                        SqliteParameter parmDefaultHospType = new SqliteParameter("@DEFAULTHOSPTYPE", SqliteType.Text);
                        SqliteParameter parmAutoLogOffAfterMin = new SqliteParameter("@AUTOLOGOFFAFTERMIN", SqliteType.Integer);
                        SqliteParameter parmAllowOffline = new SqliteParameter("@ALLOWOFFLINE", SqliteType.Integer);
                        SqliteParameter parmSendReceiptInEmail = new SqliteParameter("@SENDRECEIPTINEMAIL", SqliteType.Integer);
                        SqliteParameter parmUseLoyaltySystem = new SqliteParameter("@USELOYALTYSYSTEM", SqliteType.Integer);
                        SqliteParameter parmPosShowInventory = new SqliteParameter("@POSSHOWINVENTORY", SqliteType.Integer);
                        SqliteParameter parmPassword = new SqliteParameter("@SETTINGSPASSWORD", SqliteType.Text);
                        SqliteParameter parmHideVoidedTransaction = new SqliteParameter("@HIDEVOIDEDTRANSACTION", SqliteType.Integer);

                        cmd.Parameters.Add(parmId);
                        cmd.Parameters.Add(parmName);
                        cmd.Parameters.Add(parmStoreId);
                        cmd.Parameters.Add(parmExitAfterEachTransaction);
                        cmd.Parameters.Add(parmAutoLogOffTimeOut);
                        cmd.Parameters.Add(parmEfTStoreId);
                        cmd.Parameters.Add(parmSFTTerminalId);
                        cmd.Parameters.Add(parmHardwareProfile);
                        cmd.Parameters.Add(parmVisualProfile);
                        cmd.Parameters.Add(parmFunctionalityProfile);
                        cmd.Parameters.Add(parmLicense);
                        cmd.Parameters.Add(parmTerminalType);
                        cmd.Parameters.Add(parmHospTypeFilter);
                        cmd.Parameters.Add(parmDefaultHospType);
                        cmd.Parameters.Add(parmAutoLogOffAfterMin);
                        cmd.Parameters.Add(parmAllowOffline);
                        cmd.Parameters.Add(parmSendReceiptInEmail);
                        cmd.Parameters.Add(parmUseLoyaltySystem);
                        cmd.Parameters.Add(parmPosShowInventory);
                        cmd.Parameters.Add(parmPassword);
                        cmd.Parameters.Add(parmHideVoidedTransaction);

                        // The command is prepared once. The loop changes only the Value of these
                        // same parameter objects, so each execution reuses the compiled statement.
                        cmd.Prepare();
                        foreach (ReplTerminal terminal in terminals)
                        {
                            // A deleted terminal is removed by ID on the same open connection, and
                            // the loop moves on without running the insert for it.
                            if (terminal.IsDeleted)
                            {
                                Delete(terminal.Id, connection);
                                continue;
                            }

                            parmId.Value = terminal.Id;
                            parmName.Value = terminal.Name;
                            parmStoreId.Value = terminal.StoreId;
                            // Each feature-flag lookup passes a default as its second argument.
                            // Here that is false, 10 minutes for AUTOLOGOFFAFTERMIN, true for
                            // receipt email, loyalty and inventory, and an empty string for the
                            // settings password.
                            parmExitAfterEachTransaction.Value = terminal.Features.GetFlagBool(FeatureFlagName.TerminalExitAfterEveryTransaction, false);
                            parmAutoLogOffTimeOut.Value = terminal.Features.GetFlagBool(FeatureFlagName.TerminalAutoLogout, false);
                            parmEfTStoreId.Value = terminal.EFTStoreId;
                            parmSFTTerminalId.Value = terminal.SFTTerminalId;
                            parmHardwareProfile.Value = terminal.HardwareProfile;
                            parmVisualProfile.Value = terminal.VisualProfile;
                            parmFunctionalityProfile.Value = terminal.FunctionalityProfile;                            
                            parmVisualProfile.Value = terminal.VisualProfile;
                            // LICENSE is cleared on every import. Because the row is fully
                            // replaced, a license set earlier is lost until InsertLicenseKey runs
                            // again.
                            parmLicense.Value = "";
                            parmTerminalType.Value = terminal.TerminalType;
                            parmHospTypeFilter.Value = terminal.HospTypeFilter;
                            parmDefaultHospType.Value = terminal.DefaultHospType;
                            parmAutoLogOffAfterMin.Value = terminal.Features.GetFlagInt(FeatureFlagName.TerminalAutoLogoutAfterMin, 10);
                            parmAllowOffline.Value = terminal.Features.GetFlagBool(FeatureFlagName.TerminalAllowOffline, false);
                            parmSendReceiptInEmail.Value = terminal.Features.GetFlagBool(FeatureFlagName.TerminalSendReceiptInEmail, true);
                            parmUseLoyaltySystem.Value = terminal.Features.GetFlagBool(FeatureFlagName.UseLTYSystem, true);
                            parmPosShowInventory.Value = terminal.Features.GetFlagBool(FeatureFlagName.ShowInventory, true);
                            parmPassword.Value = terminal.Features.GetFlagString(FeatureFlagName.TerminalSettingsPassword, string.Empty);
                            parmHideVoidedTransaction.Value = terminal.Features.GetFlagBool(FeatureFlagName.HideVoidedTransaction, false);

                            // One statement runs per terminal. Nothing is persisted until the
                            // Commit after the loop.
                            cmd.ExecuteNonQuery();
                        }

                        tran.Commit();
                    }
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Despite its name, this method updates an existing row and never inserts one. If no row
        /// has the ID, zero rows change and no error is raised. A null ID or license is stored as
        /// an empty string.
        /// </summary>
        public void InsertLicenseKey(string Id, string license)
        {
            using (var connection = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                connection.Open();

                using (var tran = connection.BeginTransaction())
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "update TERMINAL set LICENSE = @LICENSE where ID = @ID";
                        cmd.Parameters.Add(new SqliteParameter("@LICENSE", SqliteType.Text) { Value = license ?? string.Empty });
                        cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = Id ?? string.Empty });

                        cmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                }

                connection.Close();
            }
        }

        /// <summary>
        /// Uses the caller's open connection and does not open a transaction of its own. A null ID
        /// becomes an empty string, which matches only a row whose ID is empty.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from TERMINAL where ID = @ID";
                cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = Id ?? string.Empty });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
