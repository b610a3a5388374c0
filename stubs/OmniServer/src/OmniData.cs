// Stand-in for the back-office server's tables (see Server.cs): the rows of data.json, each stamped
// with a replication counter that a change moves up, and the sales posted and suspended on it.
using Newtonsoft.Json.Linq;

namespace OmniServer
{
    public class OmniData
    {
        private class Row
        {
            public long Counter;
            public JObject Data;
        }

        private long counter;
        private readonly Dictionary<string, List<Row>> tables = new Dictionary<string, List<Row>>();

        public List<JObject> Sales { get; } = new List<JObject>();

        public List<JObject> Suspended { get; } = new List<JObject>();

        public OmniData(string file)
        {
            foreach (var table in JObject.Parse(File.ReadAllText(file)).Properties())
            {
                tables[table.Name] = table.Value.Children<JObject>().Select(x => new Row { Counter = ++counter, Data = x }).ToList();
            }
        }

        /// <summary>
        /// The rows of a table that are not deleted.
        /// </summary>
        public List<JObject> Rows(string table)
        {
            lock (this)
            {
                return tables.TryGetValue(table, out var rows) ? rows.Where(x => !(bool)(x.Data["IsDeleted"] ?? false)).Select(x => x.Data).ToList() : new List<JObject>();
            }
        }

        /// <summary>
        /// Edits the matching rows (setting IsDeleted deletes one) and moves them to the end of the
        /// replication order, so the next incremental run brings them.
        /// </summary>
        public void Change(string table, Func<JObject, bool> match, Action<JObject> edit)
        {
            lock (this)
            {
                foreach (var row in tables[table].Where(x => match(x.Data)))
                {
                    edit(row.Data);
                    row.Counter = ++counter;
                }
            }
        }

        public void Add(string table, JObject row)
        {
            lock (this)
            {
                tables[table].Add(new Row { Counter = ++counter, Data = row });
            }
        }

        /// <summary>
        /// One batch of a table after lastKey in counter order. A full run leaves deleted rows out; an
        /// incremental one sends them with IsDeleted so the client removes them.
        /// </summary>
        public JObject Page(string table, string list, bool full, string lastKey, int batchSize)
        {
            lock (this)
            {
                long.TryParse(lastKey, out long after);
                var rows = (tables.TryGetValue(table, out var all) ? all : new List<Row>())
                    .Where(x => x.Counter > after && !(full && (bool)(x.Data["IsDeleted"] ?? false)))
                    .OrderBy(x => x.Counter).ToList();
                var batch = rows.Take(Math.Max(batchSize, 0)).ToList();
                return new JObject
                {
                    [list] = new JArray(batch.Select(x => x.Data)),
                    ["RecordsRemaining"] = rows.Count - batch.Count,
                    ["LastKey"] = batch.Count > 0 ? batch.Last().Counter.ToString() : lastKey ?? "",
                    ["MaxKey"] = (all == null || all.Count == 0 ? 0 : all.Max(x => x.Counter)).ToString()
                };
            }
        }
    }
}
