/*
 * Copies price records from ReplicationRepository into PriceImportRepository, one batch per
 * service call, tracking position with lastKey and maxKey. Replicate runs the loop, calling
 * ReplicatePrice to fetch with retries, clearing the local table on the first pass of a full run,
 * calling SaveToSql to store with retries, and calling SaveLastKey to record progress. The loop
 * ends when the service reports no records remaining or when 200 batches have been processed.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class PriceReplication : BaseReplication
    {
        private PriceImportRepository importRepository;

        public PriceReplication()
        {
            // Kept for the whole instance, so every batch and the full-run delete use the same
            // repository object.
            importRepository = new PriceImportRepository();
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
                // Only when incremental; a full run keeps both keys empty for its first request.
                GetLastKey(TableName.Price, ref lastKey, ref maxKey);
            }

            // batchCount counts batches, and 0 marks the first.
            do
            {
                ReplPriceResponse response = ReplicatePrice(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordsProcessed += response.Prices.Count;

                if (batchCount == 0)
                {
                    // Set from the first batch and not recomputed. With 100 prices fetched and
                    // RecordsRemaining 4,900, TotalCount is 5,000.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // The wipe waits for the first fetch, so an unreachable service leaves the
                    // existing prices untouched.
                    DeleteAll();
                }

                SaveToSql(response.Prices);

                SaveLastKey(TableName.Price, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                // With the default batchSize of 100, the 200-batch limit stops the loop at 20,000
                // prices even if RecordsRemaining is still positive.
                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplPriceResponse ReplicatePrice(string appId,
                                                 string appType,
                                                 string storeId,
                                                 int batchSize,
                                                 bool fullReplication,
                                                 string lastKey,
                                                 string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplPriceResponse response = null;

            // With retryCounter 2, one failure is swallowed and the call repeated; a second
            // failure is rethrown.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicatePrice(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplPrice> prices)
        {
            // The whole list is saved again on each retry, and the last failure is rethrown to
            // Replicate.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(prices);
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
