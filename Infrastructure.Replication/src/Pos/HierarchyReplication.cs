/*
 * Copies hierarchy records from ReplicationRepository into HierarchyImportRepository in batches,
 * resuming from saved keys on an incremental run or starting over on a full one. Replicate drives
 * the loop: each pass fetches a batch through ReplicateHierarchies, empties the local table once
 * on the first pass of a full run, stores the batch through SaveToSql and records progress with
 * the inherited SaveLastKey. The lastKey and maxKey from each response go into the next request,
 * so batches must run in order.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class HierarchyReplication : BaseReplication
    {
        private HierarchyImportRepository importRepository;

        public HierarchyReplication()
        {
            importRepository = new HierarchyImportRepository();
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
                // Only incremental runs read the saved keys; a full run sends empty lastKey and
                // maxKey on its first request.
                GetLastKey(TableName.Hierarchy, ref lastKey, ref maxKey);
            }

            // batchCount counts fetched batches, not failures. It is 0 only on the first pass, and
            // the first-batch steps below depend on that.
            do
            {
                ReplHierarchyResponse response = ReplicateHierarchies(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordsProcessed += response.Hierarchies.Count;

                if (batchCount == 0)
                {
                    // Fixed from the first response. For example, 100 records fetched with
                    // RecordsRemaining 250 gives TotalCount 350, which every later SaveLastKey
                    // call receives unchanged.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // This runs after the first fetch, so a fetch that fails on every retry throws
                    // before any local rows are deleted. It runs before the first save, so the new
                    // batch is not wiped.
                    DeleteAll();
                }

                SaveToSql(response.Hierarchies);

                SaveLastKey(TableName.Hierarchy, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                // The loop stops when RecordsRemaining is 0 or after 200 batches; at the default
                // batchSize of 100, one call therefore stores at most 20,000 records.
                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplHierarchyResponse ReplicateHierarchies(string appId,
                                                           string appType,
                                                           string storeId,
                                                           int batchSize,
                                                           bool fullReplication,
                                                           string lastKey,
                                                           string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplHierarchyResponse response = null;

            // Failed attempts are retried at once with no pause. Only the exception from attempt
            // number retryCounter escapes, rethrown by the bare throw with its stack trace kept.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateHierarchy(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        /// <summary>
        /// If every attempt fails, the exception leaves Replicate before SaveLastKey, so keys for
        /// that batch are not recorded.
        /// </summary>
        private void SaveToSql(List<ReplHierarchy> hierarchies)
        {
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(hierarchies);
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
