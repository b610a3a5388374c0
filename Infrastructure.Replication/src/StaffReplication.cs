/*
 * Replicates staff records from the remote replication service into local storage in batches.
 * Replicate fetches each batch through ReplicateStaff, which retries the remote call, and saves it
 * through SaveToSql, which retries the write. After every batch it records the keys and counts
 * through SaveLastKey. Incremental runs start from the stored keys. Full runs start without them
 * and clear the local staff table after the first batch arrives.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class StaffReplication : BaseReplication
    {
        /// <summary>
        /// Single repository used for every staff save and the full-run delete.
        /// </summary>
        private StaffImportRepository importRepository;

        public StaffReplication() : base()
        {
            importRepository = new StaffImportRepository();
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
                // Loads the stored Staff cursor; full runs skip this.
                GetLastKey(TableName.Staff, ref lastKey, ref maxKey);
            }

            do
            {
                ReplStaffResponse response = ReplicateStaff(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordCount += response.Staff.Count;

                if (iteration == 0)
                {
                    // First-batch value: 100 received with 150 remaining gives 250, and the final
                    // batch brings recordCount to 250.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Clearing follows the first fetch, so a failed request never leaves the table
                    // empty.
                    DeleteAll();
                }

                SaveToSql(response.Staff);

                // The final flag is set on the batch that reports zero remaining, and the loop
                // then exits.
                SaveLastKey(TableName.Staff, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplStaffResponse ReplicateStaff(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplStaffResponse response = null;

            // Attempted up to retryCounter times with no wait; the last exception is rethrown
            // unchanged.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateStaff(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplStaff> staff)
        {
            // Save failures are retried up to sqlRetryCounter times before propagating.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(staff);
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
