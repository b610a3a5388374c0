/*
 * Finds the barcode mask whose prefix the scanned barcode starts with, then loads that mask's
 * segments. Two queries run on one connection: the first picks the mask, and the second fills its
 * Segments ordered by NUMBER. Any exception raised inside is rethrown as a POSSQLException with
 * the GetBarcodeMasks status.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Barcodes;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Items
{
    /// <summary>
    /// Reads barcode masks and their segments from BARCODEMASKTABLE and BARCODEMASKSEGMENTTABLE.
    /// </summary>
    public class BarcodeMaskRepository : IBarcodeMaskRepository
    {
        /// <summary>
        /// The longest prefix the barcode starts with wins.
        /// </summary>
        public BarcodeMask GetBarcodeMask(string barcode)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    BarcodeMask mask = null;
                    // Masks with an empty prefix are excluded. substr compares the first
                    // length(PREFIX) characters of the barcode with the prefix, and sorting by
                    // prefix length descending with limit 1 keeps the longest match. For barcode
                    // 2512345 with prefixes 2 and 25, both match and 25 wins.
                    using (SqliteCommand cmd = conn.CreateCommand("select ID, PREFIX from BARCODEMASKTABLE where PREFIX <> '' and substr(@BARCODE, 1, length(PREFIX)) = PREFIX order by length(PREFIX) desc limit 1"))
                    {
                        cmd.Parameters.Add(new SqliteParameter("@BARCODE", SqliteType.Text) { Value = barcode ?? string.Empty });
                        using (SqliteDataReader dr = cmd.ExecuteReader())
                        {
                            if (!dr.Read())
                            {
                                // When no prefix matches, the method returns null before the
                                // segment query runs.
                                return null;
                            }
                            // Id and Prefix are read by position from columns 0 and 1 of the
                            // select list.
                            mask = new BarcodeMask { Id = dr.GetInt32(0), Prefix = dr.GetString(1) };
                        }
                    }
                    using (SqliteCommand cmd = conn.CreateCommand("select * from BARCODEMASKSEGMENTTABLE where MASK_ID=@MASK_ID order by NUMBER"))
                    {
                        cmd.Parameters.Add(new SqliteParameter("@MASK_ID", SqliteType.Integer) { Value = mask.Id });
                        using (SqliteDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // A mask with no segment rows is still returned, with nothing
                                // added to Segments.
                                mask.Segments.Add(new BarcodeMaskSegment
                                {
                                    Id = dr.GetInt32(dr.GetOrdinal("ID")),
                                    Number = dr.GetInt32(dr.GetOrdinal("NUMBER")),
                                    Length = dr.GetInt32(dr.GetOrdinal("LENGTH")),
                                    SegmentType = (BarcodeSegmentType)dr.GetInt32(dr.GetOrdinal("TYPE")),
                                    Decimals = dr.GetInt32(dr.GetOrdinal("DECIMALS"))
                                });
                            }
                        }
                    }
                    return mask;
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetBarcodeMasks, ex);
            }
        }
    }
}
