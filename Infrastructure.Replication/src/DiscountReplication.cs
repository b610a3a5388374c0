/*
 * Copies discount records from the remote replication service into the local store, one batch at a
 * time. Replicate runs the loop. It chooses a starting position, then for each batch it fetches
 * through ReplicateDiscounts, which retries the remote call, and writes through SaveToSql, which
 * retries the local write. After each batch it records progress through the inherited SaveLastKey,
 * so a later incremental run can continue from there. A full run clears the local table once,
 * after the first batch has arrived.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class DiscountReplication : BaseReplication
    {
        /// <summary>
        /// Created once per instance and used for every save and for the full-run delete.
        /// </summary>
        private DiscountsImportRepository importRepository;

        public DiscountReplication() : base()
        {
            importRepository = new DiscountsImportRepository();
        }

        /// <summary>
        /// The loop stops when the service reports zero remaining records or after 200 batches,
        /// whichever comes first.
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
                // Incremental runs resume from the keys stored by the last SaveLastKey for this
                // table; full runs skip the lookup.
                GetLastKey(TableName.Discounts, ref lastKey, ref maxKey);
            }

            do
            {
                ReplDiscountResponse response = ReplicateDiscounts(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordCount += response.Discounts.Count;

                if (iteration == 0)
                {
                    // Set only from the first response. For example, 100 fetched plus 250
                    // remaining gives 350, and later batches do not change it.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // The delete comes after the first fetch, so a fetch that fails leaves the
                    // existing rows in place.
                    DeleteAll();
                }

                SaveToSql(response.Discounts);

                // Progress is saved after every batch; the final flag is true only when the
                // service reports nothing remaining.
                SaveLastKey(TableName.Discounts, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplDiscountResponse ReplicateDiscounts(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplDiscountResponse response = null;

            // Allows up to retryCounter attempts with no pause between them; the last failure is
            // rethrown with its original stack trace.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateDiscounts(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplDiscount> discounts)
        {
            // Uses the same retry shape as the remote fetch, bounded by sqlRetryCounter instead.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(discounts);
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
