/*
 * Downloads barcode mask records for a store and terminal from the remote replication service and
 * writes them to the local store in batches. Replicate passes terminalId on each fetch and
 * otherwise follows the shared batch cycle: fetch with retries in ReplicateBarcodeMasks, save with
 * retries in SaveToSql, then record the keys and counts with SaveLastKey. On a full run the local
 * table is cleared after the first batch arrives. Incremental runs resume from the keys that were
 * stored last time.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication.Pos
{
    public class BarcodeMaskReplication : BaseReplication
    {
        /// <summary>
        /// Held for the instance and used by SaveToSql and DeleteAll.
        /// </summary>
        private BarcodeMaskImportRepository importRepository;

        public BarcodeMaskReplication() : base()
        {
            importRepository = new BarcodeMaskImportRepository();
        }

        /// <summary>
        /// terminalId is only passed through to the remote request; the local saves do not use it.
        /// </summary>
        public void Replicate(string appId, string appType, string storeId, string terminalId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int iteration = 0;
            int remainingRecords = 0;
            int recordCount = 0;
            TotalCount = 0;

            if (!fullReplication)
            {
                // Resumes from the stored keys for the BarcodeMask table.
                GetLastKey(TableName.BarcodeMask, ref lastKey, ref maxKey);
            }

            do
            {
                ReplBarcodeMaskResponse response = ReplicateBarcodeMasks(appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordCount += response.BarcodeMasks.Count;

                if (iteration == 0)
                {
                    // Only the first response sets this. For example, 100 now plus 50 remaining
                    // gives 150, reached after two batches.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Placed after the fetch so that a service failure on the first request does
                    // not leave the table empty.
                    DeleteAll();
                }

                SaveToSql(response.BarcodeMasks);

                // isFinal marks the run complete when RecordsRemaining is zero; otherwise the next
                // iteration continues from lastKey.
                SaveLastKey(TableName.BarcodeMask, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplBarcodeMaskResponse ReplicateBarcodeMasks(string appId, string appType, string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplBarcodeMaskResponse response = null;

            // At most retryCounter attempts; any exception triggers another attempt until the last
            // one, which rethrows.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplInvBarcodeMasks(appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplBarcodeMask> barcodeMasks)
        {
            // Each save is attempted at most sqlRetryCounter times, with no pause between
            // attempts.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(barcodeMasks);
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
