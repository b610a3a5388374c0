/*
 * Supplies the pages of the loyalty-or-customer search pager. The terminal's EnableMemberContacts
 * feature flag, which defaults to true, decides the layout. With the flag on there are two pages,
 * member contact search then customer search. With it off there is only customer search. Titles
 * are fixed in the constructor, while GetItem reads the flag again on each call.
 */
using AndroidX.Fragment.App;
using Android.Content;
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using System.Collections.Generic;
using Presentation.Activities.LoyaltyContactSearch;
using Presentation.Activities.CustomerSearch;
using Presentation.Utils;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    public class LoyaltyOrCustomerPagerAdapter : FragmentStatePagerAdapter
    {
        List<string> titles;
        Context context;

        public LoyaltyOrCustomerPagerAdapter(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) 
        {
        }

        public LoyaltyOrCustomerPagerAdapter(Context context, FragmentManager fm)
            : base(fm)
        {
            this.context = context;

            // Example: with the flag off, titles holds only the customer search title. Count is
            // then 1 and position 0 maps to CustomerSearchFragment.
            bool enabled = AppData.TerminalGetCurrent(context).Features.GetFlagBool(FeatureFlagName.EnableMemberContacts, true);
            if (enabled)
                titles = new List<string> { context.Resources.GetString(Resource.String.LoyaltyContact_Tab_Search_Title), context.Resources.GetString(Resource.String.CustomerContact_Tab_Search_Title) };
            else
                titles = new List<string> { context.Resources.GetString(Resource.String.CustomerContact_Tab_Search_Title) };
        }

        public override int Count
        {
            // Count follows the titles list, so it is 2 or 1 depending on the flag read at
            // construction.
            get { return titles.Count; }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(titles[position]);
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            // The flag is read again here instead of being stored. Pages line up with the titles
            // only while the flag still has the value read in the constructor.
            bool enabled = AppData.TerminalGetCurrent(context).Features.GetFlagBool(FeatureFlagName.EnableMemberContacts, true);
            if (enabled)
            {
                if (position == 0)
                {
                    return LoyaltyContactSearchFragment.NewInstance();
                }
                else if (position == 1)
                {
                    return CustomerSearchFragment.NewInstance();
                }
            }
            else
            {
                if (position == 0)
                {
                    return CustomerSearchFragment.NewInstance();
                }
            }

            // Reached for any position outside the ones handled above.
            return null;
        }
    }
}
