using System;
using Android.App;
using Android.OS;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using Presentation.Activities.Base;
using Presentation.Activities.RetailItemSearch;

namespace Presentation.Activities.RetailScanLookup
{
    /// <summary>
    /// Finds an item by search or scan, through the item search, and shows its look-up: price,
    /// stock per store and cross-sell items, from where it is added to the sale.
    /// </summary>
    [Activity(Label = "@string/pos_item_search")]
    public class RetailScanLookupActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, new RetailItemSearchFragment());
                transaction.Commit();
            }
        }

        /// <summary>
        /// addToSale adds the item the way it was found (picked, scanned or a cross-sell item).
        /// </summary>
        public void ShowItem(RetailItem item, Action addToSale)
        {
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(ContentId, RetailItemLookupFragment.NewInstance(item, addToSale));
            transaction.Commit();
        }
    }
}
