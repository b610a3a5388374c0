/*
 * Imports terminal records from the replication service into the local terminal import table in
 * batches. Replicate runs the batch loop: it takes its starting keys from GetLastKey for the
 * Terminal table unless the run is full, and then carries the keys from each response into the
 * next request. A full run clears the table after the first batch is fetched. ReplicateTerminals
 * and SaveToSql each retry their step before letting the error escape, and SaveLastKey records the
 * keys and counts once each batch is saved. No more than 200 batches are fetched per call.
 */
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class TerminalReplication : BaseReplication
    {
        /// <summary>
        /// The full name pins the type to the MelriVik.Mobile.POS.Core namespace rather than
        /// leaving the choice to the using directives above.
        /// </summary>
        private MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport.TerminalImportRepository importRepository;

        public TerminalReplication()
        {
            importRepository = new MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport.TerminalImportRepository();
        }

        public void Replicate(string appId, string appType, string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            // A base-class member, zeroed for this run and then set from the first response.
            TotalCount = 0;

            if(!fullReplication)
            {
                GetLastKey(TableName.Terminal, ref lastKey, ref maxKey);
            }

            do
            {
                ReplTerminalResponse response = ReplicateTerminals(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Adds this batch's size to the running total sent to SaveLastKey.
                totalRecords += response.Terminals.Count;
                if (loopCounter == 0)
                {
                    // For example, 50 terminals with 0 remaining gives TotalCount 50, and the run
                    // ends after this pass.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (fullReplication && loopCounter == 0)
                {
                    // Clearing after the first fetch means a full run that cannot reach the
                    // service keeps the current terminals.
                    DeleteAll();
                }
                SaveToSql(response.Terminals);
                // Comes after the save, so the recorded keys never point past rows that failed to
                // write.
                SaveLastKey(TableName.Terminal, fullReplication, lastKey, maxKey, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplTerminalResponse ReplicateTerminals(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplTerminalResponse response = null;

            // Retries immediately; if retryCounter is zero or less, no call is made and null is
            // returned.
            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = repo.ReplicateTerminals(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplTerminal> terminals)
        {
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(terminals);
                    break;
                }
                catch(Exception ex)
                {
                    if(i == sqlRetryCounter)
                    {
                        // After sqlRetryCounter failures the exception propagates out of
                        // Replicate, ending the run.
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
            // Only reached on the first pass of a full run.
            importRepository.DeleteAll();
        }

    }
}
