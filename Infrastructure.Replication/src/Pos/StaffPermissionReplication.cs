/*
 * Replicates staff permission records from ReplicationRepository into
 * StaffPermissionImportRepository in batches. It starts from saved keys on an incremental run or
 * from empty keys on a full one, in which case the local table is cleared after the first batch
 * arrives. Replicate fetches through ReplicateStaffPermission, stores through SaveToSql and calls
 * SaveLastKey after every stored batch, and both helpers retry before rethrowing. Only lastKey,
 * maxKey and the counters carry state from one batch to the next.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class StaffPermissionReplication : BaseReplication
    {
        private StaffPermissionImportRepository importRepository;

        public StaffPermissionReplication()
        {
            // The repository is built here and then used for every save and for the full-run
            // delete.
            importRepository = new StaffPermissionImportRepository();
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
                // Loads the resume position for incremental runs only.
                GetLastKey(TableName.StaffPermission, ref lastKey, ref maxKey);
            }

            // batchCount numbers batches, and 0 identifies the first one.
            do
            {
                ReplStaffPermissionResponse response = ReplicateStaffPermission(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                
                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Permissions is the batch list, and its Count feeds the running total passed to
                // SaveLastKey.
                recordsProcessed += response.Permissions.Count;

                if (batchCount == 0)
                {
                    // Set once, from the first response. 100 permissions received with
                    // RecordsRemaining 20 gives TotalCount 120, which later batches leave
                    // unchanged.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // The delete comes after the first fetch succeeds and before the first save,
                    // so a failed fetch keeps the existing permissions, and the fresh batch is not
                    // removed.
                    DeleteAll();
                }

                SaveToSql(response.Permissions);

                SaveLastKey(TableName.StaffPermission, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                // At batchSize 50, the 200-batch limit stops a call after 10,000 permissions,
                // whatever RecordsRemaining says.
                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplStaffPermissionResponse ReplicateStaffPermission(string appId,
                                                                     string appType,
                                                                     string storeId,
                                                                     int batchSize,
                                                                     bool fullReplication,
                                                                     string lastKey,
                                                                     string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplStaffPermissionResponse response = null;

            // Attempts repeat immediately with the same keys; once retryCounter attempts have
            // failed, the last exception is rethrown.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateStaffPermission(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplStaffPermission> permissions)
        {
            // A final save failure propagates before SaveLastKey, so the stored keys still
            // describe the previous batch.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(permissions);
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
