/*
 * Replaces the local system settings with the service's copy on every call. Unlike the other
 * replications, Replicate takes no arguments and keeps no keys: each request is identical, and the
 * run is always treated as full. The local table is cleared after the first response, every batch
 * is saved through SaveToSql, and SaveLastKey records progress with empty keys. Each request and
 * each write is retried up to its configured count.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;

namespace Infrastructure.Replication.Pos
{
    public class SystemSettingsReplication : BaseReplication
    {
        SystemSettingsImportRepository importRepository;

        public SystemSettingsReplication()
        {
            importRepository = new SystemSettingsImportRepository();
        }

        /// <summary>
        /// No keys are read or sent, so nothing from one response is passed into the next request.
        /// </summary>
        public void Replicate()
        {
            int loopCounter = 0;
            int recordsRemaining = 0;
            int totalRecords = 0;
            TotalCount = 0;

            do
            {
                ReplSystemSettingsResponse response = ReplicateSystemSettings();

                recordsRemaining = response.RecordsRemaining;
                totalRecords += response.SystemSettings.Count;
                if (loopCounter == 0)
                {
                    // For example, 12 settings with 0 remaining gives TotalCount 12, and the loop
                    // ends after one pass.
                    TotalCount = recordsRemaining + totalRecords;
                }

                if (loopCounter == 0)
                {
                    // Unconditional on the first pass: every run clears the table, since this
                    // replication is always full.
                    DeleteAll();
                }
                SaveToSql(response.SystemSettings);
                // Passes true as the full-replication flag and empty strings for both keys, since
                // no position is kept for this table.
                SaveLastKey(TableName.SystemSettings, true, string.Empty, string.Empty, totalRecords, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;

            } while ((recordsRemaining > 0) && (loopCounter < 200));
        }

        private ReplSystemSettingsResponse ReplicateSystemSettings()
        {
            ReplicationRepository repo = new ReplicationRepository();
            ReplSystemSettingsResponse response = null;

            for(int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    // No arguments are passed to the service call here.
                    response = repo.ReplicateSystemSettings();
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

        private void SaveToSql(List<ReplSystemSettings> settings)
        {
            for(int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    // The same list is saved again on each retry.
                    importRepository.Save(settings);
                    break;
                }
                catch(Exception ex)
                {
                    if(i == sqlRetryCounter)
                    {
                        // After the last failed attempt the exception escapes, so SaveLastKey is
                        // not reached for this batch.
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
