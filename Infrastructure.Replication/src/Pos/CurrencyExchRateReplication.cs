/*
 * Replicates currency exchange rates from the remote replication service into the local store, in
 * batches. Replicate handles the paging. ReplicateCurrencyExchRate fetches a batch with retries,
 * SaveToSql writes it with retries, and SaveLastKey records lastKey, maxKey, the running count and
 * the first-batch total. Incremental runs begin from the stored keys. Full runs begin without them
 * and empty the local table after the first batch arrives. The loop ends when the service reports
 * zero remaining or after 200 batches.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication.Pos
{
    public class CurrencyExchRateReplication : BaseReplication
    {
        /// <summary>
        /// Used for every save and for the full-run delete of this instance.
        /// </summary>
        private CurrencyExchRateImportRepository importRepository;

        public CurrencyExchRateReplication() : base ()
        {
            importRepository = new CurrencyExchRateImportRepository();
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
                // Fills the cursor from the CurrencyExchRate status; skipped for full runs.
                GetLastKey(TableName.CurrencyExchRate, ref lastKey, ref maxKey);
            }

            do
            {
                ReplCurrencyExchRateResponse response = ReplicateCurrencyExchRate(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Cumulative across batches, which is the count passed to SaveLastKey.
                recordCount += response.CurrencyExchRates.Count;

                if (iteration == 0)
                {
                    // Set once from the first response: 30 received plus 0 remaining gives 30, and
                    // the loop ends after that batch.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Runs after the first fetch succeeds, so an unreachable service leaves the
                    // current rates in place.
                    DeleteAll();
                }

                SaveToSql(response.CurrencyExchRates);

                // The final flag is true only on the batch where RecordsRemaining reaches zero;
                // earlier batches store false.
                SaveLastKey(TableName.CurrencyExchRate, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplCurrencyExchRateResponse ReplicateCurrencyExchRate(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplCurrencyExchRateResponse response = null;

            // Up to retryCounter attempts; failures before the last are retried at once, and the
            // last is rethrown with its stack trace intact.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateCurrencyExchRate(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplCurrencyExchRate> currencyExchRates)
        {
            // A save that keeps failing is rethrown after sqlRetryCounter attempts and stops
            // Replicate before SaveLastKey runs.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(currencyExchRates);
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
