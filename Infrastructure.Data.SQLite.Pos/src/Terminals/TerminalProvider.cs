/*
 * Loads a terminal row from TERMINAL into a Terminal, copying the feature columns into the
 * terminal's string feature flags. It also counts terminal rows through the base Count helper.
 */
using System.Collections.Generic;
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Terminals
{
    class TerminalProvider : DataProvider
    {
        private const string TableName = "TERMINAL";

        /// <summary>
        /// The feature columns go back into the terminal's flags; the store is read by the caller.
        /// </summary>
        static Terminal TerminalPopulator(IDataReader dr)
        {
            var terminal = new Terminal((string)dr["ID"])
            {
                Store = new Store((string)dr["STOREID"]),
                TerminalType = (TerminalType)dr.GetInt32(dr.GetOrdinal("TERMINALTYPE"))
            };
            // Every flag is stored as a string. Boolean columns become True or False through
            // bool.ToString, while AUTOLOGOFFAFTERMIN and SETTINGSPASSWORD are copied as text.
            var flags = terminal.Features.Flags;
            flags[FeatureFlagName.TerminalExitAfterEveryTransaction] = SqliteHelper.ToBool(dr["EXITAFTEREACHTRANSACTION"]).ToString();
            flags[FeatureFlagName.TerminalAutoLogout] = SqliteHelper.ToBool(dr["AUTOLOGOFFTIMEOUT"]).ToString();
            // A NULL AUTOLOGOFFAFTERMIN gives an empty string, because DBNull.ToString returns
            // one. A NULL SETTINGSPASSWORD, by contrast, throws on the string cast.
            flags[FeatureFlagName.TerminalAutoLogoutAfterMin] = dr["AUTOLOGOFFAFTERMIN"].ToString();
            flags[FeatureFlagName.TerminalAllowOffline] = SqliteHelper.ToBool(dr["ALLOWOFFLINE"]).ToString();
            flags[FeatureFlagName.TerminalSendReceiptInEmail] = SqliteHelper.ToBool(dr["SENDRECEIPTINEMAIL"]).ToString();
            flags[FeatureFlagName.UseLTYSystem] = SqliteHelper.ToBool(dr["USELOYALTYSYSTEM"]).ToString();
            flags[FeatureFlagName.ShowInventory] = SqliteHelper.ToBool(dr["POSSHOWINVENTORY"]).ToString();
            flags[FeatureFlagName.TerminalSettingsPassword] = (string)dr["SETTINGSPASSWORD"];
            flags[FeatureFlagName.HideVoidedTransaction] = SqliteHelper.ToBool(dr["HIDEVOIDEDTRANSACTION"]).ToString();
            return terminal;
        }

        /// <summary>
        /// Returns null when no terminal has that id.
        /// </summary>
        public Terminal Get(Connection connection, string terminalId)
        {
            using (var command = connection.CreateCommand("select * from " + TableName + " where ID=@ID"))
            {
                // terminalId is bound exactly as given, with no empty-string fallback for null.
                command.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = terminalId });
                var ret = GetList(connection, command, TerminalPopulator);
                // Only the first row is used, and no match gives null.
                return ret.Count > 0 ? ret[0] : null;
            }
        }

        public long Count(Connection connection)
        {
            return Count(connection, TableName);
        }
    }
}
