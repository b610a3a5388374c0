/*
 * Brings barcode mask segment records from the remote replication service into local storage, one
 * batch at a time. Replicate requests batches with the store and terminal ids, then tracks the
 * keys returned by each response and the running record count. It saves each batch, then writes
 * progress so that an incremental run can pick up where the last stopped.
 * ReplicateBarcodeMaskSegments retries the remote call and SaveToSql retries the local write. A
 * full run deletes all local rows once, after the first batch has been received.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication.Pos
{
    public class BarcodeMaskSegmentReplication : BaseReplication
    {
        /// <summary>
        /// Single repository used for both deleting and saving during this replicator's runs.
        /// </summary>
        private BarcodeMaskSegmentImportRepository importRepository;

        public BarcodeMaskSegmentReplication() : base()
        {
            importRepository = new BarcodeMaskSegmentImportRepository();
        }

        /// <summary>
        /// terminalId is forwarded to each remote request and is not used for local storage.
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
                // For incremental runs, fills lastKey and maxKey from the stored status of the
                // BarcodeMaskSegment table.
                GetLastKey(TableName.BarcodeMaskSegment, ref lastKey, ref maxKey);
            }

            do
            {
                ReplBarcodeMaskSegmentResponse response = ReplicateBarcodeMaskSegments(appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Accumulates over all batches, so it equals the total saved so far in this run.
                recordCount += response.BarcodeMaskSegments.Count;

                if (iteration == 0)
                {
                    // Computed on the first pass only: 20 received with 0 remaining gives 20, and
                    // the do-while exits after that single batch.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Happens once per full run, after the first fetch and before the first save.
                    DeleteAll();
                }

                SaveToSql(response.BarcodeMaskSegments);

                // The status row receives the cumulative count, the first-batch total and this
                // instance's ThreadId.
                SaveLastKey(TableName.BarcodeMaskSegment, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplBarcodeMaskSegmentResponse ReplicateBarcodeMaskSegments(string appId, string appType, string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplBarcodeMaskSegmentResponse response = null;

            // The remote call is repeated until it succeeds or retryCounter attempts have failed;
            // the final exception is rethrown as is.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplInvBarcodeMaskSegments(appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplBarcodeMaskSegment> barcodeMaskSegments)
        {
            // The same retry pattern applies to the local write, limited to sqlRetryCounter
            // attempts.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(barcodeMaskSegments);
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
