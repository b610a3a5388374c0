/*
 * Moves item variant registration data from ReplicationRepository into
 * ItemVariantRegistrationImportRepository in key-ordered batches. Replicate is the entry point: it
 * optionally loads saved keys, then repeatedly fetches a batch through
 * ReplicateItemVariantRegistration, clears local data on the first pass of a full run, saves
 * through SaveToSql and records progress with SaveLastKey. The two private helpers wrap their
 * repository calls in retry loops sized by the inherited retryCounter and sqlRetryCounter. State
 * passes between iterations only through lastKey, maxKey, recordRemaining and recordsProcessed.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DataImport;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication;

namespace Infrastructure.Replication.Pos
{
    public class ItemVariantRegistrationReplication : BaseReplication
    {
        private ItemVariantRegistrationImportRepository importRepository;

        public ItemVariantRegistrationReplication()
        {
            // One import repository serves the whole lifetime of the instance, covering every
            // batch save and the delete.
            importRepository = new ItemVariantRegistrationImportRepository();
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
                // Skipped on a full run, whose first request therefore carries empty keys.
                GetLastKey(TableName.ItemVariantRegistration, ref lastKey, ref maxKey);
            }

            // batchCount counts batches, and its zero value singles out the first pass.
            do
            {
                ReplItemVariantRegistrationResponse response = ReplicateItemVariantRegistration(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);

                recordRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // Accumulates across batches and is passed to SaveLastKey as the processed count.
                // Two batches of 100 and 30 give 130.
                recordsProcessed += response.ItemVariantRegistrations.Count;

                if (batchCount == 0)
                {
                    // TotalCount is computed from the first response only: 100 received plus
                    // RecordsRemaining 30 gives 130, matching the example above.
                    TotalCount = recordRemaining + recordsProcessed;
                }

                if (fullReplication && batchCount == 0)
                {
                    // This waits for the first response, so failures on the first fetch leave the
                    // table intact. An empty first response on a full run still clears it.
                    DeleteAll();
                }

                SaveToSql(response.ItemVariantRegistrations);

                // The keys are saved after each batch is stored. If a later batch fails, the saved
                // keys still match the last batch that was written.
                SaveLastKey(TableName.ItemVariantRegistration, fullReplication, lastKey, maxKey, recordsProcessed, TotalCount, ThreadId, recordRemaining == 0);

                batchCount++;
            } while (recordRemaining > 0 && batchCount < 200);
        }

        private ReplItemVariantRegistrationResponse ReplicateItemVariantRegistration(string appId,
                                                                                     string appType,
                                                                                     string storeId,
                                                                                     int batchSize,
                                                                                     bool fullReplication,
                                                                                     string lastKey,
                                                                                     string maxKey)
        {
            ReplicationRepository replicationRepository = new ReplicationRepository();
            ReplItemVariantRegistrationResponse response = null;

            // The loop exits on the first success. Only an exception on the last allowed attempt
            // leaves this method, so a null response is returned only when retryCounter allows no
            // attempts.
            for (int retry = 1; retry <= retryCounter; retry++)
            {
                try
                {
                    response = replicationRepository.ReplicateItemVariantRegistration(appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplItemVariantRegistration> itemVariantRegistrations)
        {
            // Retries repeat the identical save with no pause; the last failure propagates out of
            // Replicate.
            for (int retry = 1; retry <= sqlRetryCounter; retry++)
            {
                try
                {
                    importRepository.Save(itemVariantRegistrations);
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
