/*
 * Replicates tax setup records from the service into the local import table, one page at a time.
 * Replicate holds the paging keys: it seeds them from GetLastKey for a delta run or leaves them
 * empty for a full run, then updates them from every response. A full run deletes the local rows
 * once, after the first page arrives and before it is saved. Each fetch and each save is retried
 * up to a set number of attempts, and SaveLastKey stores the keys and counts after every page. The
 * loop ends when nothing remains or after 200 pages.
 */
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;

namespace Infrastructure.Replication.Pos
{
    public class TaxSetupReplication : BaseReplication
    {
        /// <summary>
        /// Created in the constructor and reused for every save and for the delete.
        /// </summary>
        private TaxSetupImportRepository importRepository;

        public TaxSetupReplication()
        {
            importRepository = new TaxSetupImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            TotalCount = 0;

            if(!fullReplication)
            {
                // Loads the stored position for the TaxSetup table into both keys by reference.
                GetLastKey(TableName.TaxSetup, ref lastKey, ref maxKey);
            }

            do
            {
                ReplTaxSetupResponse response = ReplicateTaxSetup(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // A running sum across all pages, reported to SaveLastKey as the count imported so
                // far.
                totalRecords += response.TaxSetups.Count;
                if (loopCounter == 0)
                {
                    // Fixed from the first page only, e.g. 100 received plus 900 remaining gives
                    // 1000.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // On later pages this is skipped, so the rows saved earlier in the run are
                    // kept.
                    DeleteAll();
                }
                SaveToSql(response.TaxSetups);
                // The completion flag turns true on the page after which the service reports zero
                // remaining.
                SaveLastKey(TableName.TaxSetup, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplTaxSetupResponse ReplicateTaxSetup(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplTaxSetupResponse response = null;

            // Each attempt makes the same request, and the first success ends the loop.
            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateTaxSetup(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                    // If the attempted call went through with no exceptions thrown it exits the loop with a successful response.
                    break;
                }
                catch (Exception ex)
                {
                    // If retryCounter attempts has been made to get a response, it rethrows the last error.
                    if (i == retryCounter)
                    {
                        throw;
                    }
                    continue;
                }
            }

            return response;
        }

        private void SaveToSql(List<ReplTaxSetup> taxSetups)
        {
            // Tries the write up to sqlRetryCounter times, passing the same page each time, and
            // rethrows only the last failure.
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(taxSetups);
                    break;
                }
                catch(Exception ex)
                {
                    if(i == sqlRetryCounter)
                    {
                        throw;
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Only used for full replication
        /// </summary>
        private void DeleteAll()
        {
            importRepository.DeleteAll();
        }

    }
}
