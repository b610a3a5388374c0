/*
 * Pulls item categories from ReplicationRepository page by page and writes each page to
 * ItemCategoriesImportRepository, tracking position with lastKey and maxKey. An incremental run
 * starts from keys loaded by the inherited GetLastKey, while a full run starts with empty keys and
 * clears the local table after the first page arrives. Fetching and saving each have a retry loop,
 * bounded by retryCounter and sqlRetryCounter. After every saved page, SaveLastKey records the new
 * keys, the running count and whether the service reported nothing left.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class ItemCategoryReplication : BaseReplication
    {
        /// <summary>
        /// Created once per instance and shared by every page save and by the full-run wipe.
        /// </summary>
        private ItemCategoriesImportRepository importRepository;

        public ItemCategoryReplication()
        {
            importRepository = new ItemCategoriesImportRepository();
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
                GetLastKey(TableName.ItemCategory, ref lastKey, ref maxKey);
            }

            // batchCount is the batch index, and 0 marks the first pass for the steps below.
            do
            {
                ReplItemCategoryResponse response = ReplicateItemCategories(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // This is a running total across pages; with three pages of 100, 100 and 40
                // records it ends at 240.
                recordsProcessed += response.ItemCategories.Count;

                if (batchCount == 0)
                {
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // Deleting only now means the old rows stay if the first fetch throws, and an
                    // empty first page on a full run still clears the table.
                    DeleteAll();
                }

                SaveToSql(response.ItemCategories);

                // The last argument is true only for the page after which RecordsRemaining is 0.
                // It is false for the final page of a run cut short by the 200-batch cap.
                SaveLastKey(TableName.ItemCategory, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplItemCategoryResponse ReplicateItemCategories(string appId,
                                                                 string appType,
                                                                 string storeId,
                                                                 int batchSize,
                                                                 bool fullReplication,
                                                                 string lastKey,
                                                                 string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplItemCategoryResponse response = null;

            // Every attempt reuses the same ReplicationRepository and the same arguments. With
            // retryCounter 3, two failures followed by a success return the third response.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateItemCategories(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplItemCategory> itemCategories)
        {
            // Each failed save is repeated with the same list right away; the last failure is
            // rethrown.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(itemCategories);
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
