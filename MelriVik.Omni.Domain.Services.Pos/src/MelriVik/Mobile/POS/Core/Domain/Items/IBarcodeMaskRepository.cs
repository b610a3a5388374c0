using MelriVik.Omni.Domain.DataModel.Pos.Barcodes;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// The barcode masks of the items that carry a price or quantity in their barcode.
    /// </summary>
    public interface IBarcodeMaskRepository
    {
        /// <summary>
        /// The mask whose prefix the barcode starts with, with its segments; null when none fits.
        /// </summary>
        BarcodeMask GetBarcodeMask(string barcode);
    }
}
