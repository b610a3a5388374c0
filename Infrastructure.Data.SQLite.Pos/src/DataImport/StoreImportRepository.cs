/*
 * Mirrors replicated store master data into the local STORE table, one row per store and deleted
 * by ID. Save opens a connection, starts a transaction and prepares one INSERT OR REPLACE covering
 * seventeen columns, then walks the list: a store flagged IsDeleted is removed through the private
 * Delete helper on the same connection, and every other store has all seventeen values rebound
 * before the statement runs. Nothing is kept unless the loop finishes and Commit runs. DeleteAll
 * empties the table in a separate call with no transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{        
    public class StoreImportRepository
    {
        /// <summary>
        /// Columns and parameters pair up by position; adding a column means extending both lists,
        /// creating and adding a parameter with the matching @ name, and assigning its value in the
        /// loop.
        /// </summary>
        string sqlInsert =
        @"
INSERT OR REPLACE INTO STORE(      
        ID ,
        NAME,
        STREET,
        ZIPCODE,
        CITY,
        COUNTY,
        STATE,
        COUNTRY,
        PHONE,
        CURRENCY,
        CULTURENAME,
        FUNCTIONALITYPROFILE,
        TAXGROUP,
        DEFAULTCUSTACCOUNT,
        USEDEFAULTCUSTACCOUNT,
        LATITUDE,
        LONGITUDE)
VALUES( @ID ,
        @NAME,
        @STREET,
        @ZIPCODE,
        @CITY,
        @COUNTY,
        @STATE,
        @COUNTRY,
        @PHONE,
        @CURRENCY,
        @CULTURENAME,
        @FUNCTIONALITYPROFILE,
        @TAXGROUP,
        @DEFAULTCUSTACCOUNT,
        @USEDEFAULTCUSTACCOUNT,
        @LATITUDE,
        @LONGITUDE)
";

        /// <summary>
        /// Deletes every store row outside any transaction and on its own connection, so a later
        /// Save that fails and rolls back does not bring these rows back.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand cmd = new SqliteCommand("delete from STORE", conn))
                {
                    cmd.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplStore> stores)
        {
            // A null or empty list returns before a connection is opened.
            if (stores == null || stores.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        // Most columns bind as text; the flag binds as a 16-bit integer and the
                        // two coordinates as decimals, set through DbType rather than SqliteType.
                        SqliteParameter ID = new SqliteParameter("@ID", SqliteType.Text);
                        SqliteParameter NAME = new SqliteParameter("@NAME", SqliteType.Text);
                        SqliteParameter STREET = new SqliteParameter("@STREET", SqliteType.Text);
                        SqliteParameter ZIPCODE = new SqliteParameter("@ZIPCODE", SqliteType.Text);
                        SqliteParameter CITY = new SqliteParameter("@CITY", SqliteType.Text);
                        SqliteParameter COUNTY = new SqliteParameter("@COUNTY", SqliteType.Text);
                        SqliteParameter STATE = new SqliteParameter("@STATE", SqliteType.Text);
                        SqliteParameter COUNTRY = new SqliteParameter("@COUNTRY", SqliteType.Text);
                        SqliteParameter PHONE = new SqliteParameter("@PHONE", SqliteType.Text);
                        SqliteParameter CURRENCY = new SqliteParameter("@CURRENCY", SqliteType.Text);
                        SqliteParameter CULTURENAME = new SqliteParameter("@CULTURENAME", SqliteType.Text);
                        SqliteParameter FUNCTIONALITYPROFILE = new SqliteParameter("@FUNCTIONALITYPROFILE", SqliteType.Text);
                        SqliteParameter TAXGROUP = new SqliteParameter("@TAXGROUP", SqliteType.Text);
                        SqliteParameter DEFAULTCUSTACCOUNT = new SqliteParameter("@DEFAULTCUSTACCOUNT", SqliteType.Text);
                        SqliteParameter USEDEFAULTCUSTACCOUNT = new SqliteParameter("@USEDEFAULTCUSTACCOUNT", System.Data.DbType.Int16);
                        SqliteParameter LATITUDE = new SqliteParameter("@LATITUDE", System.Data.DbType.Decimal);
                        SqliteParameter LONGITUDE = new SqliteParameter("@LONGITUDE", System.Data.DbType.Decimal);

                        cmd.Parameters.Add(ID);
                        cmd.Parameters.Add(NAME);
                        cmd.Parameters.Add(STREET);
                        cmd.Parameters.Add(ZIPCODE);
                        cmd.Parameters.Add(CITY);
                        cmd.Parameters.Add(COUNTY);
                        cmd.Parameters.Add(STATE);
                        cmd.Parameters.Add(COUNTRY);
                        cmd.Parameters.Add(PHONE);
                        cmd.Parameters.Add(CURRENCY);
                        cmd.Parameters.Add(CULTURENAME);
                        cmd.Parameters.Add(FUNCTIONALITYPROFILE);
                        cmd.Parameters.Add(TAXGROUP);
                        cmd.Parameters.Add(DEFAULTCUSTACCOUNT);
                        cmd.Parameters.Add(USEDEFAULTCUSTACCOUNT);
                        cmd.Parameters.Add(LATITUDE);
                        cmd.Parameters.Add(LONGITUDE);
                        // The prepared statement is reused for every store, with only parameter
                        // values changing between executions.
                        cmd.Prepare();

                        foreach (ReplStore store in stores)
                        {
                            // Only an IsDeleted value equal to true deletes; any other value
                            // upserts the full row.
                            if (store.IsDeleted == true)
                            {
                                Delete(store.Id, conn);
                            }
                            else
                            {
                                // All seventeen values are reassigned for each store, so no field
                                // leaks from the previous store into this row.
                                ID.Value = store.Id;
                                NAME.Value = store.Name;
                                STREET.Value = store.Street;
                                ZIPCODE.Value = store.ZipCode;
                                CITY.Value = store.City;
                                COUNTY.Value = store.County;
                                STATE.Value = store.State;
                                COUNTRY.Value = store.Country;
                                PHONE.Value = store.Phone;
                                CURRENCY.Value = store.Currency;
                                CULTURENAME.Value = store.CultureName;
                                FUNCTIONALITYPROFILE.Value = store.FunctionalityProfile;
                                TAXGROUP.Value = store.TaxGroup;
                                DEFAULTCUSTACCOUNT.Value = store.DefaultCustomerAccount;
                                // The model members are used under their own names:
                                // USEDEFAULTCUSTACCOUNT is fed from UserDefaultCustomerAccount and
                                // LATITUDE from Latitute.
                                USEDEFAULTCUSTACCOUNT.Value = store.UserDefaultCustomerAccount;
                                LATITUDE.Value = store.Latitute;
                                LONGITUDE.Value = store.Longitude;

                                cmd.ExecuteNonQuery();
                            }
                        }

                        // An exception anywhere in the loop skips Commit, and disposing the
                        // transaction rolls back both the upserts and the deletions of this batch.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes by ID alone on the caller's open connection, so it falls inside Save's
        /// transaction and is undone with the rest if Commit is never reached. A null id becomes an
        /// empty string and can match only a row whose ID is empty.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from STORE where ID = @ID";
                cmd.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
