/*
 * Reads staff records from STAFF and attaches their permissions. Get looks a user up by ID, and
 * LoginUser looks one up by ID and password. Both map rows through UserPopulator and take the
 * first row, or an UnknownStaff when there is none. Permissions are then loaded through
 * StaffPermissionProvider on the same connection, but only for a user that was found.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using Microsoft.Data.Sqlite;
using System.Data;


namespace Infrastructure.Data.SQLite.Pos.Users
{
    class UserProvider : DataProvider
    {

        const string TableName = "STAFF";
       private static Staff UserPopulator(IDataReader dr)
        {
            var result = new Staff((string)dr["ID"]);
            result.NameOnPOS = (string)dr["NAME"];
            result.Password = (string)dr["PASSWORD"];
            result.ChangePassword = SqliteHelper.ToBool(dr["CHANGEPASSWORD"]);
            result.FirstName = (string)dr["FIRSTNAME"];
            result.LastName = (string)dr["LASTNAME"];
            result.Blocked = SqliteHelper.ToBool(dr["BLOCKED"]);

            // A DBNull column converts to an empty string, so a missing date becomes a null
            // BlockingDate. Any other text is parsed by Convert.ToDateTime using the current
            // culture.
            if (string.IsNullOrEmpty(dr["BLOCKINGDATE"].ToString()))
            {
                result.BlockingDate = null;
            }
            else
            {
                result.BlockingDate = Convert.ToDateTime(dr["BLOCKINGDATE"].ToString());
            }

            return result;
        }
    
        public Staff Get(Connection connection, string userId)
        {
            
            using (SqliteCommand cmd = connection.CreateCommand("select * from STAFF where ID=@ID"))
            {

                cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = userId });
                var list = GetList<Staff>(connection, cmd, UserPopulator);

                // No match yields an UnknownStaff named "Unknown" rather than null, so callers
                // must check the type to detect a failed lookup.
                Staff user = list.Count > 0 ? list[0] : new UnknownStaff("Unknown");
                if (!(user is UnknownStaff))
                {
                    StaffPermissionProvider dataProv = new StaffPermissionProvider();
                    user.Permissions = dataProv.Get(connection, user.Id);
                }
                return user;
            }
        }
        public Staff LoginUser(Connection connection, string userId, string password)
        {

            // The ID and password must both equal the stored columns exactly. Inputs are trimmed
            // first, so " 1001 " matches a stored "1001". A null argument throws
            // NullReferenceException from Trim.
            using (SqliteCommand cmd = connection.CreateCommand("select * from STAFF where ID=@ID and PASSWORD=@PASSWORD"))
            {

                cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = userId.Trim() });
                cmd.Parameters.Add(new SqliteParameter("@PASSWORD", SqliteType.Text) { Value = password.Trim() });
                var list = GetList<Staff>(connection, cmd, UserPopulator);

                Staff user = list.Count > 0 ? list[0] : new UnknownStaff("Unknown");
                if (!(user is UnknownStaff))
                {
                    StaffPermissionProvider dataProv = new StaffPermissionProvider();
                    user.Permissions = dataProv.Get(connection, user.Id);
                }
                return user;
            }
        }
    }
}
