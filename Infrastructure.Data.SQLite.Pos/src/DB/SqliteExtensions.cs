namespace Infrastructure.Data.SQLite.Pos.DB
{
    public static class SqliteExtensions
    {
        /// <summary>
        /// Reads a stored flag as SqliteHelper.ToBool does.
        /// </summary>
        public static bool ToBool(this object value)
        {
            return SqliteHelper.ToBool(value);
        }
    }
}
