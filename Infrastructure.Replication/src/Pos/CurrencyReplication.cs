/*
 * Fetches currency records from the remote replication service and stores them locally, batch by
 * batch. Replicate keeps lastKey and maxKey, taken from stored status or, on a full run, left as
 * first set. It updates them from each response and persists them after each batch.
 * ReplicateCurrency retries the remote call and SaveToSql retries the local save. A full run
 * clears the local currencies once, after the first batch is fetched.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication.Pos
{
    public class CurrencyReplication : BaseReplication
    {
        /// <summary>
        /// Instance-wide repository for saving and clearing currency rows.
        /// </summary>
        private CurrencyImportRepository importRepository;

        public CurrencyReplication() : base()
        {
            importRepository = new CurrencyImportRepository();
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
                // Only incremental runs read the saved cursor for the Currency table.
                GetLastKey(TableName.Currency, ref lastKey, ref maxKey);
            }

            do
            {
                ReplCurrencyResponse response = ReplicateCurrency(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Running sum of received records, stored with each progress update.
                recordCount += response.Currencies.Count;

                if (iteration == 0)
                {
                    // Taken from the first batch: 100 plus 120 remaining gives 220. The second
                    // batch brings recordCount to 200 and the third to 220 with zero remaining.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Executed before the first save so a full run replaces rather than merges
                    // local data.
                    DeleteAll();
                }

                SaveToSql(response.Currencies);

                // Stores the new cursor only after the batch is written, so the status never
                // advances past unsaved data.
                SaveLastKey(TableName.Currency, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplCurrencyResponse ReplicateCurrency(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplCurrencyResponse response = null;

            // The remote fetch is attempted at most retryCounter times; the last exception
            // propagates.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateCurrency(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplCurrency> currencies)
        {
            // Local writes get their own retry budget, sqlRetryCounter attempts.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(currencies);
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
