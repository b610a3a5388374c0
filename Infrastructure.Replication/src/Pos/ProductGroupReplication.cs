/*
 * Fetches product groups from ReplicationRepository and stores them in
 * ProductGroupImportRepository, batch after batch, resuming from saved keys unless fullReplication
 * is set. Within Replicate, each pass gets a response through ReplicateProductGroups, clears the
 * local table once if this is the first pass of a full run, saves through SaveToSql and reports
 * progress with SaveLastKey. The helpers share one pattern: a bounded retry loop that returns on
 * the first success and rethrows the last failure. The keys in each response carry over to the
 * next request.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class ProductGroupReplication : BaseReplication
    {
        private ProductGroupImportRepository importRepository;

        public ProductGroupReplication()
        {
            // Created once here and reused by SaveToSql and DeleteAll for every batch.
            importRepository = new ProductGroupImportRepository();
        }

        public void Replicate(string appId,
                              string appType,
                              string storeId,
                              bool fullReplication,
                              int batchSize = 100)
        {
            string lastKey = string.Empty;
            string maxKey = string.Empty;
            int batchCount = 0;
            int recordRemaining = 0;
            int recordsProcessed = 0;
            TotalCount = 0;

            if (!fullReplication)
            {
                // On a full run this is skipped, so the first request goes out with empty keys.
                GetLastKey(TableName.ProductGroup, ref lastKey, ref maxKey);
            }

            // batchCount is the batch index, and 0 marks the first pass for the steps below.
            do
            {
                ReplProductGroupResponse response = ReplicateProductGroups(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                
                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // A running total; batches of 100, 100 and 7 bring it to 207 by the third pass.
                recordsProcessed += response.ProductGroups.Count;

                if (batchCount == 0)
                {
                    // Only the first response sets this. In the example above, 100 fetched with
                    // RecordsRemaining 107 gives 207, matching the final processed count.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // Running the delete after a successful first fetch means old product groups
                    // are kept if that fetch fails on every retry.
                    DeleteAll();
                }

                SaveToSql(response.ProductGroups);

                // The last argument is true only for the batch after which the service reports
                // nothing remaining.
                SaveLastKey(TableName.ProductGroup, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplProductGroupResponse ReplicateProductGroups(string appId,
                                                                string appType,
                                                                string storeId,
                                                                int batchSize,
                                                                bool fullReplication,
                                                                string lastKey,
                                                                string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplProductGroupResponse response = null;

            // No delay separates attempts; only the exception from the retryCounter-th attempt
            // escapes.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateProductGroups(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                }
                catch (Exception excep)
                {
                    if (retry == retryCounter)
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }
            return response;
        }

        private void SaveToSql(List<ReplProductGroup> productgroups)
        {
            // Save attempts are bounded by sqlRetryCounter, and a final failure ends Replicate
            // before this batch's keys are saved.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(productgroups);
                }
                catch (Exception exception)
                {
                    if (retry == sqlRetryCounter)
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }
        }

        private void DeleteAll()
        {
            importRepository.DeleteAll();
        }
    }
}
