/*
 * Mirrors replicated per-store tender type currency entries, each naming a store, a tender type, a
 * currency code and a description, into the local STORETENDERTYPECURRENCY table. Save applies a
 * batch in one transaction, deleting entries flagged IsDeleted by their store, tender type and
 * currency triple through Delete and upserting the rest with one prepared INSERT OR REPLACE.
 * DeleteAll clears the whole table on its own connection without a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{        
    public class StoreTenderTypeCurrencyImportRepository
    {
        /// <summary>
        /// The description is written but is not part of the triple that Delete matches on; an
        /// entry imported again with a new description replaces the stored row when it conflicts on
        /// a primary key or unique constraint.
        /// </summary>
        string sqlInsert =
        @"
INSERT OR REPLACE INTO STORETENDERTYPECURRENCY(
        STOREID,
        TENDERTYPEID,
        CURRENCYCODE ,
        DESCRIPTION) 
VALUES( @STOREID,
        @TENDERTYPEID,
        @CURRENCYCODE ,
        @DESCRIPTION)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand cmd = new SqliteCommand("delete from STORETENDERTYPECURRENCY", conn))
                {
                    cmd.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplStoreTenderTypeCurrency> storeTenderTypes)
        {
            // A null or empty batch returns before any connection is opened.
            if (storeTenderTypes == null || storeTenderTypes.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        // All four parameters bind as strings; they are typed through
                        // DbType.String rather than SqliteType.Text.
                        SqliteParameter StoreId = new SqliteParameter("@STOREID", System.Data.DbType.String);
                        SqliteParameter TenderTypeId = new SqliteParameter("@TENDERTYPEID", System.Data.DbType.String);
                        SqliteParameter CurrencyCode = new SqliteParameter("@CURRENCYCODE", System.Data.DbType.String);
                        SqliteParameter Description = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);

                        cmd.Parameters.Add(StoreId);
                        cmd.Parameters.Add(TenderTypeId);
                        cmd.Parameters.Add(CurrencyCode);
                        cmd.Parameters.Add(Description);
                        // The statement is compiled once; each entry only rebinds the four values.
                        cmd.Prepare();

                        // Entries run in list order: a batch holding an upsert of store S1, tender
                        // 1, EUR followed by a deletion of that same triple inserts the row and
                        // then removes it, so nothing remains after Commit.
                        foreach (ReplStoreTenderTypeCurrency tenderTypeCurrency in storeTenderTypes)
                        {
                            if (tenderTypeCurrency.IsDeleted == true)
                            {
                                Delete(tenderTypeCurrency.StoreID, tenderTypeCurrency.TenderTypeId, tenderTypeCurrency.CurrencyCode, conn);
                            }
                            else
                            {
                                StoreId.Value = tenderTypeCurrency.StoreID;
                                TenderTypeId.Value = tenderTypeCurrency.TenderTypeId;
                                CurrencyCode.Value = tenderTypeCurrency.CurrencyCode;
                                Description.Value = tenderTypeCurrency.Description;

                                cmd.ExecuteNonQuery();
                            }
                        }

                        // Commit is reached only if every statement succeeded; otherwise disposing
                        // the transaction discards the batch.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// All three keys must match. Each null key is replaced by an empty string, and since SQL
        /// equality with NULL is never true, a row holding NULL in any key column is never matched
        /// by this statement.
        /// </summary>
        private void Delete(string storeId, string tendertypeId, string currencycode, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = @"delete from STORETENDERTYPECURRENCY where STOREID = @STOREID AND 
                    TENDERTYPEID = @TENDERTYPEID AND CURRENCYCODE = @CURRENCYCODE";
                cmd.Parameters.AddWithValue("@STOREID", storeId ?? string.Empty);
                cmd.Parameters.AddWithValue("@TENDERTYPEID", tendertypeId ?? string.Empty);
                cmd.Parameters.AddWithValue("@CURRENCYCODE", currencycode ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
