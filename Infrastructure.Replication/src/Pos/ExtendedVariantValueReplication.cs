/*
 * Copies extended variant values from the remote replication service into the local database in
 * batches. Replicate loops until the service reports nothing remaining or 200 batches have run.
 * ReplicateExtendedVariantValues fetches each batch with retries and SaveToSql saves it with
 * retries. After each save, SaveLastKey records the keys and counts so a later incremental run
 * resumes from that point. For a full run the stored keys are not read, and the local table is
 * cleared once after the first batch arrives.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication.Pos
{
    public class ExtendedVariantValueReplication : BaseReplication
    {
        /// <summary>
        /// Set in the constructor and reused for all saves and the delete.
        /// </summary>
        private ExtendedVariantValueImportRepository importRepository;

        public ExtendedVariantValueReplication() : base()
        {
            importRepository = new ExtendedVariantValueImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int iteration = 0;
            int remainingRecords = 0;
            int recordCount = 0;
            TotalCount = 0;

            if (!fullReplication)
            {
                // Restores the stored cursor for ExtendedVariantValue on incremental runs.
                GetLastKey(TableName.ExtendedVariantValue, ref lastKey, ref maxKey);
            }

            do
            {
                // lastKey and maxKey sent here come from the previous response, so requests follow
                // each other in order.
                ReplExtendedVariantValuesResponse response = ReplicateExtendedVariantValues(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordCount += response.ExtendedVariantValue.Count;

                if (iteration == 0)
                {
                    // Fixed by the first response; for example, 100 received and 100 remaining
                    // gives 200, reached on the second batch.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Only on a full run and only on the first iteration, after the fetch has
                    // succeeded.
                    DeleteAll();
                }

                SaveToSql(response.ExtendedVariantValue);

                // Written after each batch; when the 200-batch cap stops the loop early, the
                // stored flag stays false.
                SaveLastKey(TableName.ExtendedVariantValue, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplExtendedVariantValuesResponse ReplicateExtendedVariantValues(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplExtendedVariantValuesResponse response = null;

            // Each failed attempt moves straight to the next; after retryCounter failures the
            // exception is rethrown.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateExtendedVariantValues(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                }
                catch (Exception)
                {
                    if (i == retryCounter)
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }

            return response;
        }

        private void SaveToSql(List<ReplExtendedVariantValue> extendedVariantValues)
        {
            // Retries the save up to sqlRetryCounter times; the final failure propagates to
            // Replicate.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(extendedVariantValues);
                }
                catch (Exception)
                {
                    if (i == sqlRetryCounter)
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
