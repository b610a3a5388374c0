/*
 * Applies replicated staff records to the local STAFF table. DeleteAll clears the table. Save
 * takes one batch and binds ten parameters to a single prepared upsert inside one transaction.
 * Walking the list in order, it removes members flagged as deleted by ID through Delete on the
 * same connection and upserts the rest. Fields are written as received, with no change to their
 * values.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    /// <summary>
    /// Imports staff into STAFF, keyed by ID.
    /// </summary>
    public class StaffImportRepository
    {
        /// <summary>
        /// A member whose ID is already stored has the whole row replaced, so every column, the
        /// password and block state included, takes the incoming values.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO STAFF(ID,NAME,STOREID,PASSWORD,CHANGEPASSWORD,FIRSTNAME,LASTNAME,BLOCKED,BLOCKINGDATE,NAMEONRECEIPT) 
VALUES(@ID,@NAME,@STOREID,@PASSWORD,@CHANGEPASSWORD,@FIRSTNAME,@LASTNAME,@BLOCKED,@BLOCKINGDATE,@NAMEONRECEIPT)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from STAFF", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplStaff> staff)
        {
            // A null or empty list leaves the database untouched.
            if (staff == null || staff.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // Commit is reached only after every member is processed; an exception skips it
                // and disposal of the transaction rolls the batch back.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramId = new SqliteParameter("@ID", SqliteType.Text);
                    var paramName = new SqliteParameter("@NAME", SqliteType.Text);
                    var paramStoreId = new SqliteParameter("@STOREID", SqliteType.Text);
                    var paramPassword = new SqliteParameter("@PASSWORD", SqliteType.Text);
                    // The two flags are bound as Int16 and the blocking date as DateTime; the
                    // remaining seven fields are text.
                    var paramChangePassword = new SqliteParameter("@CHANGEPASSWORD", DbType.Int16);
                    var paramFirstName = new SqliteParameter("@FIRSTNAME", SqliteType.Text);
                    var paramLastName = new SqliteParameter("@LASTNAME", SqliteType.Text);
                    var paramBlocked = new SqliteParameter("@BLOCKED", DbType.Int16);
                    var paramBlockingDate = new SqliteParameter("@BLOCKINGDATE", DbType.DateTime);
                    var paramNameOnReceipt = new SqliteParameter("@NAMEONRECEIPT", SqliteType.Text);

                    commInsert.Parameters.Add(paramId);
                    commInsert.Parameters.Add(paramName);
                    commInsert.Parameters.Add(paramStoreId);
                    commInsert.Parameters.Add(paramPassword);
                    commInsert.Parameters.Add(paramChangePassword);
                    commInsert.Parameters.Add(paramFirstName);
                    commInsert.Parameters.Add(paramLastName);
                    commInsert.Parameters.Add(paramBlocked);
                    commInsert.Parameters.Add(paramBlockingDate);
                    commInsert.Parameters.Add(paramNameOnReceipt);
                    // The statement is prepared once, after all parameters are attached, and
                    // reused for every member.
                    commInsert.Prepare();

                    // List order decides repeats: for two entries with ID S7, the later one
                    // determines whether S7 is kept and with which values.
                    foreach (var member in staff)
                    {
                        if (member.IsDeleted)
                        {
                            Delete(member.Id, conn);
                        }
                        else
                        {
                            paramId.Value = member.Id;
                            paramName.Value = member.Name;
                            paramStoreId.Value = member.StoreId;
                            paramPassword.Value = member.Password;
                            paramChangePassword.Value = member.ChangePassword;
                            paramFirstName.Value = member.FirstName;
                            paramLastName.Value = member.LastName;
                            paramBlocked.Value = member.Blocked;
                            // BlockingDate is written even when Blocked is off, so the column
                            // holds whatever date the record carries.
                            paramBlockingDate.Value = member.BlockingDate;
                            paramNameOnReceipt.Value = member.NameOnReceipt;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                comm.CommandText = "delete from STAFF where ID = @ID";
                // A null ID is compared as an empty string and so never removes a row whose ID is
                // NULL.
                comm.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
