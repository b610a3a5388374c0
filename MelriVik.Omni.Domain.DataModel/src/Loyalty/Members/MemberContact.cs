/*
 * Holds a loyalty member with their cards, account, addresses, profiles, published offers and
 * sales entries. The constructor starts every list empty, so the ordering getter below can run on
 * a new contact without a null check, unless a caller sets a list to null. Account may stay null,
 * and FormatPoints then counts the balance as zero.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using MelriVik.Omni.Domain.DataModel.Loyalty.Setup;

namespace MelriVik.Omni.Domain.DataModel.Loyalty.Members
{
    /// <summary>
    /// A loyalty member.
    /// </summary>
    public class MemberContact
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public List<Card> Cards { get; set; }
        public Account Account { get; set; }
        public List<Address> Addresses { get; set; }
        public List<Profile> Profiles { get; set; }
        public List<PublishedOffer> PublishedOffers { get; set; }
        public List<SalesEntry> SalesEntries { get; set; }

        public MemberContact()
        {
            Cards = new List<Card>();
            Addresses = new List<Address>();
            Profiles = new List<Profile>();
            PublishedOffers = new List<PublishedOffer>();
            SalesEntries = new List<SalesEntry>();
        }

        /// <summary>
        /// The member's sales, newest first.
        /// </summary>
        public List<SalesEntry> TransactionOrderedByDate
        {
            // Each read sorts a fresh copy with the newest DocumentRegTime first. The sort is
            // stable, so equal times keep their SalesEntries order, and changes to the returned
            // list do not reach SalesEntries.
            get { return SalesEntries.OrderByDescending(x => x.DocumentRegTime).ToList(); }
        }

        /// <summary>
        /// The point balance in the given .NET number format (null gives whole points).
        /// </summary>
        public string FormatPoints(string format)
        {
            // With PointBalance 1234.6 and a null format, "0" gives "1235" and "N2" gives
            // "1,234.60". With a null Account and a null format, the result is "0".
            return (Account?.PointBalance ?? 0).ToString(format ?? "0", CultureInfo.InvariantCulture);
        }
    }
}
