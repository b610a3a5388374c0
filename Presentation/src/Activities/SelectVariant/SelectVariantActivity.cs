/*
 * Shows the variants of one retail item and, on a tap, adds the item with the chosen variant to
 * the current sale and closes. The item id and quantity come from the starting intent, and the
 * list is filled from the item model once the item is found.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;

namespace Presentation.Activities.SelectVariant
{
    /// <summary>
    /// Lists the variants of the item in the "RetailItemId" extra; the tapped one is added to
    /// the sale with the "RetailItemQty" quantity and the screen closes.
    /// </summary>
    [Activity(Label = "@string/select_variant")]
    public class SelectVariantActivity : PosActivity
    {
        private RetailItem item;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var itemModel = new RetailItemModel(this);
            var transactionModel = new TransactionModel(this);
            string itemId = Intent.GetStringExtra("RetailItemId");
            // Falls back to a quantity of 1 when the starter sets no quantity.
            int quantity = Intent.Extras.GetInt("RetailItemQty", 1);

            View content = LayoutInflater.Inflate(Resource.Layout.content_select_variant, null);
            FindViewById<FrameLayout>(ContentId).AddView(content);

            // Finish is handed to the lookup as a callback, and the field keeps the item for the
            // tap handler below.
            item = itemModel.GetRetailItemById(itemId, "", Finish);
            // With an unknown item the screen stops here, leaving the name and the variant list
            // empty.
            if (item is UnknownRetailItem)
            {
                return;
            }
            content.FindViewById<TextView>(Resource.Id.variantItemName).Text = item.Description;

            // Each row shows the variant's ToString as title and its Id as subtitle.
            var adapter = new SimpleListAdapter<VariantRegistration>(variant => variant.ToString(), variant => variant.Id, variant =>
            {
                transactionModel.AddItemToRetailTransaction(item, variant, quantity);
                Finish();
            });
            var list = content.FindViewById<RecyclerView>(Resource.Id.variantList);
            list.SetLayoutManager(new LinearLayoutManager(this));
            list.SetAdapter(adapter);
            adapter.SetItems(itemModel.GetVariantsByItemId(itemId));
        }
    }
}
