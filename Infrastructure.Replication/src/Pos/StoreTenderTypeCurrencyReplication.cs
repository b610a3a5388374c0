/*
 * Fetches store tender type currency rows from the replication service and stores them locally,
 * batch by batch. Replicate pages through the data using the lastKey and maxKey that each response
 * returns. Incremental runs start from the keys GetLastKey loads for the StoreTenderTypeCurrency
 * table, while full runs clear the table once, right after the first batch arrives. The remote
 * call and the local write each retry up to their own limit (retryCounter and sqlRetryCounter)
 * before the error propagates. After every saved batch, SaveLastKey records the keys, the running
 * count and whether the run finished.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;

namespace Infrastructure.Replication.Pos
{
    public class StoreTenderTypeCurrencyReplication : BaseReplication
    {
        /// <summary>
        /// Shared by SaveToSql and DeleteAll for the life of this object.
        /// </summary>
        StoreTenderTypeCurrencyImportRepository importRepository;

        public StoreTenderTypeCurrencyReplication()
        {
            importRepository = new StoreTenderTypeCurrencyImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            // TotalCount belongs to the base class; it is zeroed here and fixed from the first
            // response.
            TotalCount = 0;

            if(!fullReplication)
            {
                GetLastKey(TableName.StoreTenderTypeCurrency, ref lastKey, ref maxKey);
            }

            do
            {
                ReplStoreTenderTypeCurrencyResponse response = ReplicateStoreTenderTypeCurrency(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // totalRecords is cumulative: after batches of 100 and 60 it is 160, which is
                // passed to SaveLastKey as the progress so far.
                totalRecords += response.StoreTenderTypeCurrencies.Count;
                if (loopCounter == 0)
                {
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // Only a full run clears the table, and only on its first pass, so later
                    // batches add to the rows saved earlier in the same run.
                    DeleteAll();
                }
                SaveToSql(response.StoreTenderTypeCurrencies);
                SaveLastKey(TableName.StoreTenderTypeCurrency, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplStoreTenderTypeCurrencyResponse ReplicateStoreTenderTypeCurrency(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplStoreTenderTypeCurrencyResponse response = null;

            // Attempt numbers run from 1, so the check below fails the call on attempt number
            // retryCounter.
            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateStoreTenderTypeCurrency(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplStoreTenderTypeCurrency> items)
        {
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    // The whole list is saved again if an earlier attempt threw.
                    importRepository.Save(items);
                    break;
                }
                catch(Exception ex)
                {
                    if(i == sqlRetryCounter)
                    {
                        // Once the last attempt fails the exception leaves Replicate, so
                        // SaveLastKey is not called for this batch.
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
