/*
 * Synchronises barcode records from the remote replication service into the local database in
 * batches. Replicate loops over the service's pages. ReplicateBarcodes fetches each page with
 * retries, SaveToSql stores it with retries, and SaveLastKey records the position after each page.
 * Full runs start without stored keys and clear the local barcodes after the first page arrives.
 * Incremental runs continue from the last recorded keys. The loop ends when nothing remains or
 * after 200 pages.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication.Pos
{
    public class BarcodeReplication : BaseReplication
    {
        /// <summary>
        /// Created in the constructor after the base class has run its table setup.
        /// </summary>
        private BarcodeImportRepository importRepository;

        public BarcodeReplication() : base()
        {
            importRepository = new BarcodeImportRepository();
        }
        /// <summary>
        /// With the default batch size of 100 and the 200-iteration cap, one call processes at most
        /// 200 batches.
        /// </summary>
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
                // Reads the saved cursor for the Barcode table; full runs do not read it.
                GetLastKey(TableName.Barcode, ref lastKey, ref maxKey);
            }

            do
            {
                ReplBarcodeResponse response = ReplicateBarcodes(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordCount += response.Barcodes.Count;

                if (iteration == 0)
                {
                    // First-batch snapshot: 100 fetched plus 400 remaining gives 500, and this
                    // stays unchanged through the remaining four batches.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Deleting after the first fetch keeps existing barcodes if the service fails
                    // at the start.
                    DeleteAll();
                }

                SaveToSql(response.Barcodes);

                // Saved after the write, so the recorded keys only advance past batches that were
                // stored.
                SaveLastKey(TableName.Barcode, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplBarcodeResponse ReplicateBarcodes(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplBarcodeResponse response = null;

            // No delay between attempts; after retryCounter failures the exception leaves this
            // method.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateBarcodes(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplBarcode> barcodes)
        {
            // Bounded by sqlRetryCounter; a persistent failure propagates and stops the batch
            // loop.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(barcodes);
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
