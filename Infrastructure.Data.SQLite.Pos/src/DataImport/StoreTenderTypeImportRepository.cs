/*
 * Imports replicated store tender type records into the local SQLite STORETENDERTYPE table.
 * DeleteAll empties the table. Save writes a whole batch in one transaction on a single
 * connection. It binds each record to one prepared upsert command, and sends records flagged as
 * deleted to the private Delete on that same connection. Records are applied in list order, so
 * when two entries in one batch share a key, the later one decides the final state of that row.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using System.Data;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class StoreTenderTypeImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE acts as an upsert. If a row conflicts with a unique key of the table,
        /// SQLite removes the existing row and inserts this one, so re-importing the same tender
        /// type overwrites it rather than failing. The parameter names here must match those
        /// created in Save.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO STORETENDERTYPE(
        STOREID,
        TENDERTYPEID,
        OMNITENDERTYPEID,
        NAME ,
        FUNCTION,
        COUNTINGREQUIRED,
        CHANGETENDERID,
        ABOVEMINIMUMTENDERID,
        MINIMUMCHANGEAMOUNT,
        ROUNDINGMETHOD,
        ROUNDING,
        ALLOWVOIDING,
        ALLOWOVERTENDER,
        MAXIMUMOVERTENDERAMOUNT,
        ALLOWUNDERTENDER,
        OPENDRAWER,
        RETURNALLOWED,
        VALIDONMOBILEPOS,
        FOREIGNCURRENCY) 
VALUES( @STOREID,
        @TENDERTYPEID,
        @OMNITENDERTYPEID,
        @NAME ,
        @FUNCTION,
        @COUNTINGREQUIRED,
        @CHANGETENDERID,
        @ABOVEMINIMUMTENDERID,
        @MINIMUMCHANGEAMOUNT,
        @ROUNDINGMETHOD,
        @ROUNDING,
        @ALLOWVOIDING,
        @ALLOWOVERTENDER,
        @MAXIMUMOVERTENDERAMOUNT,
        @ALLOWUNDERTENDER,
        @OPENDRAWER,
        @RETURNALLOWED,
        @VALIDONMOBILEPOS,
        @FOREIGNCURRENCY)
";

        /// <summary>
        /// Opens its own connection and removes every row with no filter and no transaction, so a
        /// later Save starts from an empty table.
        /// </summary>
        public void DeleteAll()
        {

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from STORETENDERTYPE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list returns before any connection is opened, so nothing is written and
        /// nothing is removed.
        /// </summary>
        public void Save(List<ReplStoreTenderType> storeTenderTypes)
        {
            if (storeTenderTypes == null || storeTenderTypes.Count == 0)
                return;

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // Every insert and delete in the batch shares this transaction. If any row throws
                // before Commit, disposing the uncommitted transaction rolls the batch back, so
                // the table is never left half-imported.
                using(SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using(SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        // Parameters are created once and only their Value is changed per record.
                        // Flags are bound as Int16, amounts and rounding as Decimal, and the
                        // function and rounding method as Int32.
                        var storeId = new SqliteParameter("@STOREID", DbType.String);
                        var tenderTypeId = new SqliteParameter("@TENDERTYPEID", DbType.String);
                        var omniTenderTypeId = new SqliteParameter("@OMNITENDERTYPEID", DbType.String);
                        var name = new SqliteParameter("@NAME", DbType.String);
                        var function = new SqliteParameter("@FUNCTION", DbType.Int32);
                        var countingRequired = new SqliteParameter("@COUNTINGREQUIRED", DbType.String);
                        var changeTenderId = new SqliteParameter("@CHANGETENDERID", DbType.String);
                        var aboveMinimumTenderId = new SqliteParameter("@ABOVEMINIMUMTENDERID", DbType.String);
                        var minimumChangeAmount = new SqliteParameter("@MINIMUMCHANGEAMOUNT", DbType.Decimal);
                        var roundingMethod = new SqliteParameter("@ROUNDINGMETHOD", DbType.Int32);
                        var rounding = new SqliteParameter("@ROUNDING", DbType.Decimal);
                        var allowVoiding = new SqliteParameter("@ALLOWVOIDING", DbType.Int16);
                        var allowOverTender = new SqliteParameter("@ALLOWOVERTENDER", DbType.Int16);
                        var maximumOverTenderAmount = new SqliteParameter("@MAXIMUMOVERTENDERAMOUNT", DbType.Decimal);
                        var allowUnderTender = new SqliteParameter("@ALLOWUNDERTENDER", DbType.Int16);
                        var openDrawer = new SqliteParameter("@OPENDRAWER", DbType.Int16);
                        var returnAllowed = new SqliteParameter("@RETURNALLOWED", DbType.Int16);                        
                        var validOnMobilePOS = new SqliteParameter("@VALIDONMOBILEPOS", DbType.Int16);
                        var foreignCurrency = new SqliteParameter("@FOREIGNCURRENCY", DbType.Int16);

                        command.Parameters.Add(storeId);
                        command.Parameters.Add(tenderTypeId);
                        command.Parameters.Add(omniTenderTypeId);
                        command.Parameters.Add(name);
                        command.Parameters.Add(function);
                        command.Parameters.Add(countingRequired);
                        command.Parameters.Add(changeTenderId);
                        command.Parameters.Add(aboveMinimumTenderId);
                        command.Parameters.Add(minimumChangeAmount);
                        command.Parameters.Add(roundingMethod);
                        command.Parameters.Add(rounding);
                        command.Parameters.Add(allowVoiding);
                        command.Parameters.Add(allowOverTender);
                        command.Parameters.Add(maximumOverTenderAmount);
                        command.Parameters.Add(allowUnderTender);
                        command.Parameters.Add(openDrawer);
                        command.Parameters.Add(returnAllowed);
                        command.Parameters.Add(validOnMobilePOS);
                        command.Parameters.Add(foreignCurrency);

                        // Prepared once for the whole loop, because only the parameter values
                        // change between executions.
                        command.Prepare();

                        foreach (ReplStoreTenderType type in storeTenderTypes)
                        {
                            // A deleted record is removed by its store and tender type key and
                            // skips the upsert, so it is not re-inserted in the same pass.
                            if (type.IsDeleted)
                            {
                                Delete(type.StoreID, type.TenderTypeId, conn);
                                continue;
                            }

                            storeId.Value = type.StoreID;
                            tenderTypeId.Value = type.TenderTypeId;
                            // Only the omni tender type id is coalesced to an empty string. Every
                            // other property is bound exactly as the record holds it.
                            omniTenderTypeId.Value = type.OmniTenderTypeId ?? string.Empty;
                            name.Value = type.Name;
                            function.Value = type.TenderFunction;
                            countingRequired.Value = type.CountingRequired;
                            changeTenderId.Value = type.ChangeTenderId;
                            aboveMinimumTenderId.Value = type.AboveMinimumTenderId;
                            minimumChangeAmount.Value = type.MinimumChangeAmount;
                            roundingMethod.Value = type.RoundingMethode;
                            rounding.Value = type.Rounding;
                            allowVoiding.Value = type.AllowVoiding;
                            allowOverTender.Value = type.AllowOverTender;
                            maximumOverTenderAmount.Value = type.MaximumOverTenderAmount;
                            allowUnderTender.Value = type.AllowUnderTender;
                            openDrawer.Value = type.OpenDrawer;
                            returnAllowed.Value = type.ReturnAllowed;                            
                            validOnMobilePOS.Value = type.ValidOnMobilePOS;
                            foreignCurrency.Value = type.ForeignCurrency;

                            // Runs once per non-deleted record. With the prepared parameters now
                            // holding this record's values, each execution writes exactly one
                            // record.
                            command.ExecuteNonQuery();
                        }                        

                        // Reached only if every record succeeded. It makes all inserts and deletes
                        // of the batch visible together.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
            
        }

        /// <summary>
        /// Deletes by the pair of store and tender type id, using the caller's connection so the
        /// delete falls inside the batch. A null key becomes an empty string. For example, StoreID
        /// null with tender type "1" removes only rows whose STOREID is '' and whose TENDERTYPEID
        /// is '1'.
        /// </summary>
        private void Delete(string storeId, string tendertypeId, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from STORETENDERTYPE where STOREID = @STOREID AND TENDERTYPEID = @TENDERTYPEID ";
                command.Parameters.AddWithValue("@STOREID", storeId ?? string.Empty);
                command.Parameters.AddWithValue("@TENDERTYPEID", tendertypeId ?? string.Empty);
                command.ExecuteNonQuery();
            }
        }


    }
}
