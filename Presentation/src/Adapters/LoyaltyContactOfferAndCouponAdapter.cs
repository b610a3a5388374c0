/*
 * Shows a customer's published loyalty offers as one RecyclerView list split into titled sections:
 * loyalty benefits, coupons, campaigns, offers and special offers, in that order. SetItems
 * flattens the sections into one object list, where a string is a section header and a
 * PublishedOffer is a row. GetItemViewType maps these to view types 0 and 1, and
 * OnCreateViewHolder builds the matching holder. A row tap reaches the caller as the tapped
 * PublishedOffer, while a coupon check box writes straight into the offer's Selected flag and
 * marks the current transaction dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using Presentation.Utils;
using View = Android.Views.View;

namespace Presentation.Adapters
{
    public class LoyaltyContactOfferAndCouponAdapter : RecyclerView.Adapter
    {
        public class LoyaltyContactHeaderViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; private set; }
            public LoyaltyContactHeaderViewHolder(View itemView) : base(itemView)
            {
                Title = (TextView)itemView.FindViewById(Resource.Id.offersAndCouponsHeader);
            }
        }

        public class LoyaltyContactOfferAndCouponViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
        {
            private Action<int> itemClicked;
            private Action<int, bool> itemChecked;

            public TextView Title { get; private set; }
            public TextView Subtitle { get; private set; }
            public CheckBox Use { get; private set; }

            public LoyaltyContactOfferAndCouponViewHolder(View itemView, Action<int> itemClicked, Action<int, bool> itemChecked) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.itemOfferTitle);
                Subtitle = itemView.FindViewById<TextView>(Resource.Id.itemOfferSubTitle);
                Use = itemView.FindViewById<CheckBox>(Resource.Id.checkUse);
                this.itemClicked = itemClicked;
                this.itemChecked = itemChecked;
                Use.SetOnCheckedChangeListener(this);
                itemView.SetOnClickListener(this);
            }

            /// <summary>
            /// Runs for user taps and also for the Checked assignments in OnBindViewHolder,
            /// whenever the new value differs from the recycled box's state. The transaction is
            /// marked dirty even when the holder has no position.
            /// </summary>
            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                if (this.BindingAdapterPosition != RecyclerView.NoPosition)
                    itemChecked.Invoke(this.BindingAdapterPosition, isChecked);
                AppData.Transaction.IsDirty = true;
            }

            public void OnClick(View v)
            {
                if (this.BindingAdapterPosition != RecyclerView.NoPosition)
                    itemClicked.Invoke(this.BindingAdapterPosition);
            }
        }

        private readonly Action<PublishedOffer> publishedOfferSelected;
        /// <summary>
        /// Mixed list: string entries are section headers and PublishedOffer entries are rows;
        /// GetItemViewType relies on this to choose the layout.
        /// </summary>
        private List<object> items = new List<object>();

        public LoyaltyContactOfferAndCouponAdapter(Action<PublishedOffer> publishedOfferSelected)
        {
            this.publishedOfferSelected = publishedOfferSelected;
        }

        /// <summary>
        /// Rebuilds the whole list from scratch. Benefits are picked by Code alone, and the other
        /// four sections exclude benefit codes, so an offer coded as a loyalty benefit appears only
        /// under benefits, whatever its Type. An offer whose Type is none of the four listed and
        /// whose Code is not a benefit appears nowhere. publishedOffers must not be null, because
        /// LINQ Where throws on a null source.
        /// </summary>
        public void SetItems(Android.Content.Context context, List<PublishedOffer> publishedOffers)
        {
            items.Clear();

            var benefits = publishedOffers.Where(x => x.Code == OfferDiscountType.LoyaltyBenefit).ToList();
            AddPublishedOffersToItemsList(context, benefits, Resource.String.Loyalty_Benefits);

            var coupons = GetPublishedOffers(publishedOffers, OfferType.Coupon);
            AddPublishedOffersToItemsList(context, coupons, Resource.String.Loyalty_Coupons);

            var campaigns = GetPublishedOffers(publishedOffers, OfferType.Campaign);
            AddPublishedOffersToItemsList(context, campaigns, Resource.String.Loyalty_Campaigns);

            var offers = GetPublishedOffers(publishedOffers, OfferType.Offer);
            AddPublishedOffersToItemsList(context, offers, Resource.String.Loyalty_Offers);

            var specialOffers = GetPublishedOffers(publishedOffers, OfferType.SpecialOffer);
            AddPublishedOffersToItemsList(context, specialOffers, Resource.String.Loyalty_SpecialOffer);

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Strings become header rows (0); everything else, including a null entry, becomes an
        /// offer row (1).
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (items[position] is string)
                return 0;
            return 1;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            if (item != null)
            {
                if (holder is LoyaltyContactHeaderViewHolder header)
                {
                    header.Title.Text = item.ToString();
                }
                else if (holder is LoyaltyContactOfferAndCouponViewHolder contactHolder)
                {
                    if (item is PublishedOffer)
                    {
                        var offer = item as PublishedOffer;
                        contactHolder.Title.Text = offer.Description;
                        contactHolder.Subtitle.Text = offer.Details;
                        // Only coupons can be chosen for use, so only coupon rows show the check
                        // box. Other rows hide it and reset it to unchecked because holders are
                        // recycled. That reset can fire OnCheckedChanged and set Selected to false
                        // on the bound offer.
                        if (offer.Type == OfferType.Coupon)
                        {
                            contactHolder.Use.Visibility = ViewStates.Visible;
                            contactHolder.Use.Checked = offer.Selected;
                        }
                        else
                        {
                            contactHolder.Use.Visibility = ViewStates.Gone;
                            contactHolder.Use.Checked = false;
                        }
                    }
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            // GetItemViewType produces only 0 or 1; any other viewType yields null.
            if (viewType == 0)
            {
                viewHolder = new LoyaltyContactHeaderViewHolder(Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemLoyaltyContactHeader, parent, true));
            }
            else if (viewType == 1)
            {
                viewHolder = new LoyaltyContactOfferAndCouponViewHolder(Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemLoyaltyContactOfferAndCoupon, parent, true),
                clickPosition =>
                {
                    // Both callbacks index the items field when the event fires, so they see the
                    // current list. Header entries are ignored.
                    var item = items[clickPosition];
                    if (item is PublishedOffer)
                    {
                        publishedOfferSelected.Invoke(item as PublishedOffer);
                    }
                },
                (checkPosition, isChecked) =>
                {
                    var item = items[checkPosition];
                    if (item is PublishedOffer)
                    {
                        (item as PublishedOffer).Selected = isChecked;
                    }
                });
            }

            return viewHolder;
        }

        public override int ItemCount => items.Count;

        /// <summary>
        /// An empty section adds nothing, not even its header. For example, two coupons add three
        /// entries: the coupons header string, then both offers in their original order.
        /// </summary>
        private void AddPublishedOffersToItemsList(Android.Content.Context context, List<PublishedOffer> offers, int offersHeaderResourceString)
        {
            if (offers.Any())
            {
                items.Add(context.Resources.GetString(offersHeaderResourceString));
                offers.ForEach(items.Add);
            }
        }

        /// <summary>
        /// Filters by Type and leaves loyalty benefits to their own section; the input order is
        /// kept.
        /// </summary>
        private static List<PublishedOffer> GetPublishedOffers(List<PublishedOffer> publishedOffers, OfferType offerType)
        {
            return publishedOffers.Where(x => x.Type == offerType && x.Code != OfferDiscountType.LoyaltyBenefit).ToList();
        }
    }
}
