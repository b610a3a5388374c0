/*
 * Replicates item unit-of-measure rows from ReplicationRepository into ItemUOMImportRepository.
 * Unlike most replicators, it also passes terminalId through to the service request. Replicate
 * loops over batches: ReplicateItemUOM fetches with retries, the first pass of a full run clears
 * the local table, SaveToSql stores the batch with its own retries, and SaveLastKey records keys
 * and counts. Each request carries the lastKey and maxKey returned by the previous one, starting
 * from stored keys on an incremental run or empty keys on a full one.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class ItemUOMReplication : BaseReplication
    {
        private ItemUOMImportRepository importRepository;

        public ItemUOMReplication()
        {
            importRepository = new ItemUOMImportRepository();
        }

        /// <summary>
        /// terminalId is not used by the loop itself; it is only forwarded to
        /// ReplicateItemUnitOfMeasures on every request.
        /// </summary>
        public void Replicate(string appId,
                              string appType,
                              string storeId,
                              string terminalId,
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
                // An incremental run loads its starting keys here. Otherwise both keys stay empty,
                // and the service is asked for the data from the start.
                GetLastKey(TableName.ItemUom, ref lastKey, ref maxKey);
            }

            // batchCount is the batch number, and 0 marks the first batch for the checks below.
            do
            {
                ReplItemUnitOfMeasureResponse response = ReplicateItemUOM(appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);

                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordsProcessed += response.ItemUnitOfMeasures.Count;

                if (batchCount == 0)
                {
                    // Set once from the first batch. With 50 records received and RecordsRemaining
                    // 50, TotalCount is 100, and it does not change on later batches.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // Because the wipe follows a successful fetch and precedes the save, a full
                    // run that fails on its first fetch leaves the table as it was.
                    DeleteAll();
                }

                SaveToSql(response.ItemUnitOfMeasures);

                // The final argument becomes true only when this batch left nothing remaining on
                // the service side.
                SaveLastKey(TableName.ItemUom, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                // After 200 batches the loop exits even if RecordsRemaining is still positive; at
                // batchSize 100 that is 20,000 rows per call.
                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplItemUnitOfMeasureResponse ReplicateItemUOM(string appId,
                                                               string appType,
                                                               string storeId,
                                                               string terminalId,
                                                               int batchSize,
                                                               bool fullReplication,
                                                               string lastKey,
                                                               string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplItemUnitOfMeasureResponse response = null;

            // With retryCounter 3, the first two exceptions are swallowed and the call repeated at
            // once; the third is rethrown.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateItemUnitOfMeasures(appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplItemUnitOfMeasure> itemUOMs)
        {
            // The same list is saved again on each attempt, and the exception from the last one
            // escapes.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(itemUOMs);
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
