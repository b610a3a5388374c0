/*
 * Common base for the per-table replicators. The constructor calls the local table-creation
 * routine, gives the instance a new GUID as ThreadId, and sets the retry limits. GetLastKey and
 * SaveLastKey store each table's progress through a status repository, keyed by the table name as
 * a string.
 */
using Infrastructure.Replication.Pos;


namespace Infrastructure.Replication.Pos
{
    public abstract class BaseReplication
    {
        /// <summary>
        /// Attempt limit for remote fetches in subclasses, set to three below.
        /// </summary>
        protected int retryCounter;
        /// <summary>
        /// Attempt limit for local saves in subclasses, set to two below.
        /// </summary>
        protected int sqlRetryCounter;
        public string ThreadId { get; set; }
        public int TotalCount { get; set; }
        private Data.SQLite.Pos.DataImport.ReplicationStatusRepository replicationStatusRepository;

        public BaseReplication()
        {
            Infrastructure.Data.SQLite.Pos.DB.DB.CreateTables("");
            // Each instance gets its own id, which is passed into every progress save.
            ThreadId = System.Guid.NewGuid().ToString();
            TotalCount = 0;

            retryCounter = 3;
            sqlRetryCounter = 2;

            replicationStatusRepository = new Data.SQLite.Pos.DataImport.ReplicationStatusRepository();
        }

        protected void GetLastKey(Data.SQLite.Pos.DataImport.TableName tableName, ref string lastKey, ref string maxKey)
        {
            replicationStatusRepository.GetLastKey(tableName.ToString(), ref lastKey, ref maxKey);
        }

        protected void SaveLastKey(Data.SQLite.Pos.DataImport.TableName tableName, bool isFullReplication, string lastKey, string maxKey, int recordCount, int totalCount, string threadId, bool isFinal)
        {
            replicationStatusRepository.Save(tableName.ToString(), isFullReplication, lastKey, maxKey, recordCount, totalCount, threadId, isFinal);
        }
    }
}
