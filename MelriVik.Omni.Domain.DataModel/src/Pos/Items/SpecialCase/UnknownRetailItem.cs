/*
 * A RetailItem that has only the given id and the base defaults.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Items;

namespace MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase
{
    public class UnknownRetailItem : RetailItem
    {
        public UnknownRetailItem(string id) : base(id)
        {
        }
    }
}
