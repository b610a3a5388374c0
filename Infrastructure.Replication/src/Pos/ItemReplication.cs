/*
 * Brings item records from ReplicationRepository into ItemImportRepository, one batch per request,
 * until the service reports none remaining or 200 batches have run. A full run skips the stored
 * keys and wipes the local items once the first batch has been fetched. An incremental run resumes
 * from the keys read by GetLastKey. Each batch goes through two retry loops, one for the fetch and
 * one for the save, and then through SaveLastKey, which keeps position and progress for the next
 * run.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class ItemReplication : BaseReplication
    {
        private ItemImportRepository importRepository;

        public ItemReplication()
        {
            // The repository is created here and then reused for each batch save and for
            // DeleteAll.
            importRepository = new ItemImportRepository();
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
                GetLastKey(TableName.Item, ref lastKey, ref maxKey);
            }

            // batchCount numbers the batches, and 0 identifies the first one.
            do
            {
                ReplItemResponse response = ReplicateItems(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                // Each response replaces lastKey, maxKey and RecordsRemaining, so the next request
                // continues from where this batch ended.
                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordsProcessed += response.Items.Count;

                if (batchCount == 0)
                {
                    // Only the first batch sets TotalCount. For example, 100 records fetched with
                    // RecordsRemaining 900 gives 1,000 for the whole run.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // Placing the wipe after the fetch keeps existing items if the service cannot
                    // be reached at all.
                    DeleteAll();
                }

                SaveToSql(response.Items);

                SaveLastKey(TableName.Item, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplItemResponse ReplicateItems(string appId,
                                                 string appType,
                                                 string storeId,
                                                 int batchSize,
                                                 bool fullReplication,
                                                 string lastKey,
                                                 string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplItemResponse response = null;

            // Failed calls are retried with no delay; on the final attempt the exception is
            // rethrown and ends Replicate.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateItems(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplItem> items)
        {
            // A failure that exhausts sqlRetryCounter propagates before SaveLastKey, so the stored
            // keys still point at the previous batch.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(items);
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
