/*
 * Replicates PLU records from ReplicationRepository into PluImportRepository in batches. Its
 * ReplPlu and ReplPluResponse types come from the Pos data-model namespace rather than the Base
 * one the other replicators import. Replicate fetches each batch through ReplicatePlu, wipes local
 * data once at the start of a full run, saves through SaveToSql and updates the stored keys and
 * counts with SaveLastKey. Both helpers retry their repository call and rethrow the last failure,
 * which ends the whole run.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class PluReplication : BaseReplication
    {
        private PluImportRepository importRepository;

        public PluReplication()
        {
            importRepository = new PluImportRepository();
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
                // Incremental runs resume from the stored keys; full runs begin with both keys
                // empty.
                GetLastKey(TableName.Plu, ref lastKey, ref maxKey);
            }

            // batchCount is the batch counter, and 0 means the first batch.
            do
            {
                ReplPluResponse response = ReplicatePlu(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Plus is the batch list; its Count adds to the running total reported to
                // SaveLastKey.
                recordsProcessed += response.Plus.Count;

                if (batchCount == 0)
                {
                    // Computed on the first batch only. For example, 100 PLUs with
                    // RecordsRemaining 0 gives TotalCount 100 and ends the loop after this pass.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // Occurs after a successful first fetch and before the first save, so a
                    // failing service leaves old PLUs in place, and the first new batch survives.
                    DeleteAll();
                }

                SaveToSql(response.Plus);

                // The final flag is true only when RecordsRemaining reached 0 on this batch.
                SaveLastKey(TableName.Plu, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplPluResponse ReplicatePlu(string appId,
                                              string appType,
                                              string storeId,
                                              int batchSize,
                                              bool fullReplication,
                                              string lastKey,
                                              string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplPluResponse response = null;

            // Each failure before the last attempt is dropped and the call repeated immediately
            // with unchanged keys.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicatePlu(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplPlu> plus)
        {
            // If saving fails sqlRetryCounter times, the exception escapes before SaveLastKey,
            // leaving the previous keys stored.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(plus);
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
