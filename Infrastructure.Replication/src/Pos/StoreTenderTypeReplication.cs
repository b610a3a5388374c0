/*
 * Brings store tender type records from the replication service into the local import table
 * through a paged loop. Replicate asks for one batch at a time and passes on the keys returned by
 * the previous batch. In a delta run those keys start from GetLastKey for the StoreTenderType
 * table; in a full run they start empty, and the table is cleared once the first batch is in hand.
 * ReplicateStoreTenderTypes retries the service call, SaveToSql retries the database write, and
 * SaveLastKey records progress after each batch. The loop stops when nothing remains or after 200
 * batches.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;

namespace Infrastructure.Replication.Pos
{
    public class StoreTenderTypeReplication : BaseReplication
    {
        /// <summary>
        /// One import repository per instance, used by both the save path and the delete path.
        /// </summary>
        StoreTenderTypeImportRepository importRepository;

        public StoreTenderTypeReplication()
        {
            importRepository = new StoreTenderTypeImportRepository();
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
                // Skipped for a full run, so the request starts from empty keys rather than the
                // stored position.
                GetLastKey(TableName.StoreTenderType, ref lastKey, ref maxKey);
            }

            do
            {
                ReplStoreTenderTypeResponse response = ReplicateStoreTenderTypes(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                totalRecords += response.StoreTenderTypes.Count;
                if (loopCounter == 0)
                {
                    // Computed once: the first batch size plus what the service says still
                    // remains, e.g. 100 plus 30 gives 130.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // Because this follows the first fetch, a full run whose first request fails
                    // leaves the old tender types untouched.
                    DeleteAll();
                }
                SaveToSql(response.StoreTenderTypes);
                // Runs after each successful save, so the keys recorded always match data already
                // in the local table.
                SaveLastKey(TableName.StoreTenderType, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplStoreTenderTypeResponse ReplicateStoreTenderTypes(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplStoreTenderTypeResponse response = null;

            // The service call is retried immediately, with no pause between attempts.
            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateStoreTenderTypes(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                    // If the attempted call went through with no exceptions thrown it exits the loop with a successful response.
                    break;
                }
                catch (Exception ex)
                {
                    // If retryCounter attempts has been made to get a response, it rethrows the last error.
                    if (i == retryCounter)
                    {
                        // Rethrows the final failure unchanged; Replicate does not catch it, so
                        // the run stops at this batch.
                        throw;
                    }
                    continue;
                }
            }

            return response;
        }

        private void SaveToSql(List<ReplStoreTenderType> items)
        {
            // If sqlRetryCounter is zero or less, the loop never runs and the batch is silently
            // not saved.
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(items);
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
            // Called only from the first pass of a full run in Replicate.
            importRepository.DeleteAll();
        }

    }
}
