/*
 * Copies store records from the replication service into the local store import table, one batch
 * at a time. Replicate keeps lastKey and maxKey between batches and feeds each response's keys
 * into the next request. A delta run resumes from the keys stored for the Store table, while a
 * full run deletes the local rows after the first batch is received. ReplicateStores and SaveToSql
 * wrap the remote fetch and the local write in retry loops, and SaveLastKey stores the keys and
 * counts after each batch. At most 200 batches are processed per call.
 */
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;

namespace Infrastructure.Replication.Pos
{
    public class StoreReplication : BaseReplication
    {
        private StoreImportRepository importRepository;

        public StoreReplication()
        {
            importRepository = new StoreImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            // A base-class member, reset at the start of each run and then set from the first
            // response only.
            TotalCount = 0;

            if(!fullReplication)
            {
                GetLastKey(TableName.Store, ref lastKey, ref maxKey);
            }

            do
            {
                // The keys from the previous response become the start of this request, so the
                // batches are paged through in order.
                ReplStoreResponse response = ReplicateStores(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                totalRecords += response.Stores.Count;
                if (loopCounter == 0)
                {
                    // For example, a first reply with 40 stores and 0 remaining gives TotalCount
                    // 40, and the loop stops after that single pass.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // The clear happens inside the loop rather than before it, so it follows a
                    // successful first fetch and comes before the first save.
                    DeleteAll();
                }
                SaveToSql(response.Stores);
                // The final flag is true only on the batch after which the service reports no
                // records remaining.
                SaveLastKey(TableName.Store, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplStoreResponse ReplicateStores(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // A new repository object is made for each batch request.
            ReplicationRepository repo = new ReplicationRepository();
            ReplStoreResponse response = null;

            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateStores(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                    // If the attempted call went through with no exceptions thrown it exits the loop with a successful response.
                    break;
                }
                catch (Exception ex)
                {
                    // If retryCounter attempts has been made to get a response, it rethrows the last error.
                    if (i == retryCounter)
                    {
                        // A bare throw rethrows the last exception with its original stack trace;
                        // earlier failures are dropped without being recorded.
                        throw;
                    }
                    continue;
                }
            }

            return response;
        }

        private void SaveToSql(List<ReplStore> stores)
        {
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(stores);
                    break;
                }
                catch(Exception ex)
                {
                    if(i == sqlRetryCounter)
                    {
                        throw;
                    }
                    // Retries the write at once, with no delay between attempts.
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
