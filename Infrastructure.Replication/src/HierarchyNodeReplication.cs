/*
 * Replicates hierarchy node records from the remote service into the local database in batches.
 * Replicate keeps a cursor (lastKey and maxKey) that starts from stored progress on incremental
 * runs. It advances the cursor from each response, and persists it through SaveLastKey after every
 * batch is saved. ReplicateHierarchyNode wraps the remote call in a retry loop, and SaveToSql
 * wraps the local write the same way. A full run empties the local table once, before its first
 * batch is written.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class HierarchyNodeReplication : BaseReplication
    {
        /// <summary>
        /// Shared by SaveToSql and DeleteAll for the lifetime of the instance.
        /// </summary>
        private HierarchyNodeImportRepository importRepository;

        public HierarchyNodeReplication() : base()
        {
            importRepository = new HierarchyNodeImportRepository();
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
                // Skipped for full runs, so those start without any stored position.
                GetLastKey(TableName.HierarchyNode, ref lastKey, ref maxKey);
            }

            do
            {
                ReplHierarchyNodeResponse response = ReplicateHierarchyNode(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                // Each response supplies the cursor for the next request, so batches must be
                // processed in order.
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                recordCount += response.Nodes.Count;

                if (iteration == 0)
                {
                    // First-iteration snapshot: 100 received with 900 remaining gives 900 + 100 =
                    // 1000.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Clearing happens before the first save, so rows from earlier runs do not mix
                    // with the new full set.
                    DeleteAll();
                }

                SaveToSql(response.Nodes);

                // recordCount here is cumulative, so after three batches of 100 it is 300, not
                // 100.
                SaveLastKey(TableName.HierarchyNode, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplHierarchyNodeResponse ReplicateHierarchyNode(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplHierarchyNodeResponse response = null;

            // A thrown exception moves on to the next attempt at once; on the final attempt it is
            // rethrown.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateHierarchyNode(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplHierarchyNode> nodes)
        {
            // Write retries are separate from fetch retries and use the smaller sqlRetryCounter
            // limit.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(nodes);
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
