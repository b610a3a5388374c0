using Android.App;
using Android.OS;
using Presentation.Activities.Base;
using Presentation.Activities.RetailItemSearch;

namespace Presentation.Activities.RetailScanLookup
{
    /// <summary>
    /// Finds an item for the sale by search or scan, through the item search.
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
    }
}
