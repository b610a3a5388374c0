/*
 * Pulls staff-to-store link records from the replication service in batches and writes them into
 * the local import table. Replicate drives the loop. A delta run starts from the keys GetLastKey
 * returns for the StaffStoreLink table, and a full run empties the local table once the first
 * batch has arrived. Each batch is fetched by ReplicateStaffStoreLink, which retries the remote
 * call, and written by SaveToSql, which retries the local write; SaveLastKey then records the new
 * keys and the progress counts. The loop ends when the service reports no records remaining, or
 * after 200 batches.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;

namespace Infrastructure.Replication.Pos
{
    public class StaffStoreLinkReplication : BaseReplication
    {
        /// <summary>
        /// Created once per instance and used by both SaveToSql and DeleteAll, so the delete and
        /// the saves in one run go through the same repository object.
        /// </summary>
        private StaffStoreLinkImportRepository importRepository;

        public StaffStoreLinkReplication()
        {
            importRepository = new StaffStoreLinkImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            TotalCount = 0;

            if(!fullReplication)
            {
                // Fills lastKey and maxKey by reference; in a full run both stay empty, so the
                // first request carries no starting key.
                GetLastKey(TableName.StaffStoreLink, ref lastKey, ref maxKey);
            }

            do
            {
                ReplStaffStoreLinkResponse response = ReplicateStaffStoreLink(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                totalRecords += response.StaffStoreLinks.Count;
                if (loopCounter == 0)
                {
                    // Set only from the first response. For example, 100 links returned with 250
                    // still remaining gives TotalCount 350, and that total is then passed
                    // unchanged to every later SaveLastKey.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // The delete runs only after the first batch has been fetched, so if the fetch
                    // throws, the existing local rows are left in place.
                    DeleteAll();
                }
                SaveToSql(response.StaffStoreLinks);
                // Called after the save, so the stored keys never get ahead of the rows actually
                // written; the last argument marks the run complete once nothing remains.
                SaveLastKey(TableName.StaffStoreLink, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplStaffStoreLinkResponse ReplicateStaffStoreLink(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplStaffStoreLinkResponse response = null;

            // Attempts run back to back with no wait; if retryCounter is zero or less, the loop
            // body never runs and null is returned.
            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateStaffStoreLink(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplStaffStoreLink> staffStoreLinks)
        {
            // The whole list is passed again on every attempt; if sqlRetryCounter is zero or less,
            // nothing is written and no error is raised.
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(staffStoreLinks);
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
