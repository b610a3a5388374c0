/*
 * Loads a staff member's permissions from STAFFPERMISSION. Get binds the staff ID and passes the
 * row mapper to the base class's GetList. The mapper turns the row's ID into a PermissionEntry and
 * uses the stored TYPE to decide how the VALUE column is converted.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Utils;
using Microsoft.Data.Sqlite;
using System.Data;


namespace Infrastructure.Data.SQLite.Pos.Users
{
    class StaffPermissionProvider : DataProvider
    {
        const string TableName = "STAFFPERMISSION";
        private static StaffPermission StaffPermissionPopulator(IDataReader dr)
        {
            var result = new StaffPermission((PermissionEntry)dr.GetInt32(dr.GetOrdinal("ID")));
            result.Type = (PermissionType)dr.GetInt32(dr.GetOrdinal("TYPE"));
            // VALUE is converted according to TYPE. For example, a TypeInt row with VALUE "5"
            // yields 5 through Convert.ToInt32. Decimal and string rows cast VALUE to string,
            // which throws InvalidCastException if the column holds DBNull or a non-text value. A
            // TYPE matching none of the four cases leaves Value unset.
            if (result.Type == PermissionType.TypeBool)
                result.Value = SqliteHelper.ToBool(dr["VALUE"]);
            else if (result.Type == PermissionType.TypeDecimal)
                result.Value = DecimalUtils.ParseDecimal((string)dr["VALUE"]);
            else if (result.Type == PermissionType.TypeString)
                result.Value = (string)dr["VALUE"];
            else if (result.Type == PermissionType.TypeInt)               
                result.Value = Convert.ToInt32(dr["VALUE"]);
            return result;
        }

        public List<StaffPermission> Get(Connection connection, string staffId)
        {
            using (SqliteCommand cmd = connection.CreateCommand("select * from STAFFPERMISSION where STAFFID=@STAFFID"))
            {

                cmd.Parameters.Add(new SqliteParameter("@STAFFID", SqliteType.Text) { Value = staffId });
                return GetList<StaffPermission>(connection, cmd, StaffPermissionPopulator);
            }
        }

    }
}
