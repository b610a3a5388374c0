/*
 * Keeps per-staff hint counters in HINTS, keyed by staff id and hint type. Each method opens its
 * own Connection, runs one command and disposes both, so calls share no state. SaveHint writes the
 * row for a staff and type pair. GetHint returns null when no row exists, and DeleteHints removes
 * every hint of a staff member.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.Hints;
using MelriVik.Omni.Domain.Services.Pos.Hints;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Hints
{
    /// <summary>
    /// Keeps the hints of each staff member in HINTS.
    /// </summary>
    public class HintRepository : IHintRepository
    {
        public Hint GetHint(string staffId, Hint.HintTypes hintType)
        {
            using (Connection conn = new Connection())
            using (SqliteCommand cmd = conn.CreateCommand("select SHOWCOUNTLEFT from HINTS where STAFFID=@STAFFID and HINTTYPE=@HINTTYPE"))
            {
                cmd.Parameters.Add(new SqliteParameter("@STAFFID", SqliteType.Text) { Value = staffId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@HINTTYPE", SqliteType.Integer) { Value = (int)hintType });
                // ExecuteScalar gives null when no row matches, and GetHint then returns null.
                // Otherwise Convert.ToInt32 turns the stored count, which SQLite hands back as a
                // long, into an int.
                object count = cmd.ExecuteScalar();
                return count == null ? null : new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = Convert.ToInt32(count) };
            }
        }

        public void SaveHint(Hint hint)
        {
            // When the new row conflicts with a unique key, INSERT OR REPLACE deletes the old row
            // and inserts this one. Saving therefore acts as an upsert rather than failing.
            using (Connection conn = new Connection())
            using (SqliteCommand cmd = conn.CreateCommand("INSERT OR REPLACE INTO HINTS(STAFFID,HINTTYPE,SHOWCOUNTLEFT) VALUES(@STAFFID,@HINTTYPE,@SHOWCOUNTLEFT)"))
            {
                cmd.Parameters.Add(new SqliteParameter("@STAFFID", SqliteType.Text) { Value = hint.StaffId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@HINTTYPE", SqliteType.Integer) { Value = (int)hint.HintType });
                cmd.Parameters.Add(new SqliteParameter("@SHOWCOUNTLEFT", SqliteType.Integer) { Value = hint.ShowCountLeft });
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteHints(string staffId)
        {
            using (Connection conn = new Connection())
            using (SqliteCommand cmd = conn.CreateCommand("delete from HINTS where STAFFID=@STAFFID"))
            {
                cmd.Parameters.Add(new SqliteParameter("@STAFFID", SqliteType.Text) { Value = staffId ?? string.Empty });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
