/*
 * Replicates unit of measure records from the service into the local import table, one batch per
 * loop pass. Replicate seeds lastKey and maxKey from GetLastKey for a delta run, or leaves them
 * empty for a full run, and replaces them with each response's keys. In a full run the local table
 * is cleared once, after the first batch arrives and before it is written. The fetch and the write
 * each have their own retry loop, and SaveLastKey records the keys, counts and completion after
 * each batch. Processing stops when nothing remains or after 200 batches.
 */
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;

namespace Infrastructure.Replication.Pos
{
    public class UnitOfMeasureReplication : BaseReplication
    {
        /// <summary>
        /// Shared by SaveToSql and DeleteAll across the whole run.
        /// </summary>
        private UnitOfMeasureImportRepository importRepository;

        public UnitOfMeasureReplication()
        {
            importRepository = new UnitOfMeasureImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            // TotalCount is inherited; it is reset here and set once from the first response.
            TotalCount = 0;

            if(!fullReplication)
            {
                GetLastKey(TableName.UnitOfMeasure, ref lastKey, ref maxKey);
            }

            do
            {
                ReplUnitOfMeasureResponse response = ReplicateUnitOfMeasure(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                totalRecords += response.UnitOfMeasures.Count;
                if (loopCounter == 0)
                {
                    // First batch only: for example, 100 units plus 120 remaining gives TotalCount
                    // 220 for every progress call in this run.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // Happens between the first fetch and the first save, so the table is empty
                    // just before new data arrives.
                    DeleteAll();
                }
                SaveToSql(response.UnitOfMeasures);
                // The last flag is true once the service reports no records left, marking the run
                // finished.
                SaveLastKey(TableName.UnitOfMeasure, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplUnitOfMeasureResponse ReplicateUnitOfMeasure(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplUnitOfMeasureResponse response = null;

            // A fresh attempt on each pass, with no delay; the last failure is rethrown below.
            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateUnitOfMeasure(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
                    // If the attempted call went through with no exceptions thrown it exits the loop with a successful response.
                    break;
                }
                catch (Exception ex)
                {
                    // If retryCounter attempts has been made to get a response, it rethrows the last error.
                    if (i == retryCounter)
                    {
                        throw;
                    }
                    continue;
                }
            }

            return response;
        }

        private void SaveToSql(List<ReplUnitOfMeasure> unitOfMeasures)
        {
            // Saves the same list on each attempt until one succeeds or sqlRetryCounter attempts
            // have failed.
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(unitOfMeasures);
                    break;
                }
                catch(Exception ex)
                {
                    if(i == sqlRetryCounter)
                    {
                        throw;
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Only used for full replication
        /// </summary>
        private void DeleteAll()
        {
            importRepository.DeleteAll();
        }

    }
}
