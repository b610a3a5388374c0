/*
 * Pulls hierarchy leaf records from the remote replication service and saves them locally in
 * batches. Replicate loops over batches: ReplicateHierarchyNodeLink fetches each one with retries,
 * SaveToSql writes it with retries, and SaveLastKey stores the keys and counts reached so far.
 * Full runs ignore stored progress and clear the local table after the first batch; incremental
 * runs start from the keys saved by the previous run. The run ends when the service reports zero
 * remaining or after 200 batches.
 */
using Infrastructure.Data.SQLite.Pos.DataImport;
using Infrastructure.Replication.Pos;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class HierarchyNodeLeafReplication : BaseReplication
    {
        /// <summary>
        /// One instance serves the delete and all batch saves of this replicator.
        /// </summary>
        private HierarchyNodeLeafImportRepository importRepository;

        public HierarchyNodeLeafReplication() : base()
        {
            importRepository = new HierarchyNodeLeafImportRepository();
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
                // Loads the last and max keys recorded for this table; a full run leaves them as
                // initialised.
                GetLastKey(TableName.HierarchyLeaf, ref lastKey, ref maxKey);
            }

            do
            {
                ReplHierarchyLeafResponse response = ReplicateHierarchyNodeLink(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                remainingRecords = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Running total across batches; it feeds SaveLastKey's record count.
                recordCount += response.Leafs.Count;

                if (iteration == 0)
                {
                    // Fixed from the first batch. With 40 received and 0 remaining it is 40, and
                    // the loop then ends after this one pass.
                    TotalCount = remainingRecords + recordCount;
                }

                if (fullReplication && iteration == 0)
                {
                    // Runs once, and only after a successful first fetch, so the table is never
                    // emptied when the service cannot be reached.
                    DeleteAll();
                }

                SaveToSql(response.Leafs);

                // When the loop stops at the 200-batch limit with records still remaining, the
                // last status saved has the final flag false.
                SaveLastKey(TableName.HierarchyLeaf, fullReplication, lastKey, maxKey, recordCount, TotalCount, ThreadId, remainingRecords == 0);

                iteration++;

            } while (remainingRecords > 0 && iteration < 200);
        }

        private ReplHierarchyLeafResponse ReplicateHierarchyNodeLink(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repository = new ReplicationRepository();
            ReplHierarchyLeafResponse response = null;

            // Retries the remote call up to retryCounter times; a success breaks out, and the last
            // failure propagates unchanged.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repository.ReplicateHierarchyLeaf(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplHierarchyLeaf> leafs)
        {
            // A failed save is attempted again, up to sqlRetryCounter times in total, before the
            // exception escapes Replicate.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(leafs);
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
