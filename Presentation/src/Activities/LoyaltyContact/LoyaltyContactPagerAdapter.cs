/*
 * Supplies the three pages of the loyalty contact pager, each built around the same MemberContact:
 * details, offers and coupons, and transactions. Titles are read from resources once in the
 * constructor and looked up by page position. Their order must therefore match the positions in
 * GetItem.
 */
using AndroidX.Fragment.App;
using Android.Content;
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using System.Collections.Generic;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactPagerAdapter : FragmentStatePagerAdapter
    {
        private MemberContact loyaltyContact;
        List<string> titles;

        /// <summary>
        /// Constructor used by the Xamarin runtime when wrapping an existing Java object. It leaves
        /// the contact and the titles unset.
        /// </summary>
        public LoyaltyContactPagerAdapter(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) 
        {
        }

        public LoyaltyContactPagerAdapter(Context context, FragmentManager fm, MemberContact loyaltyContact)
            : base(fm)
        {
            this.loyaltyContact = loyaltyContact;

            titles = new List<string> { context.Resources.GetString(Resource.String.LoyaltyContact_TabTitle),
                context.Resources.GetString(Resource.String.LoyaltyContact_CouponAndOffer_Tab_Title), context.Resources.GetString(Resource.String.LoyaltyContact_Transaction_Tab_Title)};
        }

        public override int Count
        {
            // Fixed at three, matching both the titles list and the positions GetItem handles.
            get { return 3; }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(titles[position]);
        }

        /// <summary>
        /// Called by FragmentStatePagerAdapter when a page must be created. Each call builds a new
        /// fragment around the stored contact.
        /// </summary>
        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return LoyaltyContactDetailFragment.NewInstance(loyaltyContact);
            }
            else if (position == 1)
            {
                return LoyaltyContactOfferAndCouponFragment.NewInstance(loyaltyContact);
            }
            else if (position == 2)
            {
                return LoyaltyContactTransactionFragment.NewInstance(loyaltyContact);
            }

            return null;
        }
    }
}
