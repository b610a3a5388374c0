/*
 * Forwards loyalty member lookups, offer and sales queries, and member creation to the server.
 * Each method packs its arguments into an anonymous object, posts it through the inherited
 * PostData to a named server operation, and returns the deserialized reply. The class holds no
 * fields of its own.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;

namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts
{
    /// <summary>
    /// Repository for the loyalty member operations on the server.
    /// </summary>
    public class LoyaltyContactRepository : BaseRepository, ILoyaltyContactRepository
    {
        public List<MemberContact> MemberContactSearch(ContactSearchType searchType, string search, int maxNumberOfRowsReturned)
        {
            // The anonymous object's property names come from the parameter names and are sent as
            // the request's field names, so renaming a parameter changes what the server receives.
            return PostData<List<MemberContact>>(new { searchType, search, maxNumberOfRowsReturned }, "ContactSearch");
        }

        /// <summary>
        /// The member holding the card, with up to numberOfTransactionsReturned of its sales.
        /// </summary>
        public MemberContact ContactGetByCardId(string cardId, int numberOfTransactionsReturned)
        {
            return PostData<MemberContact>(new { cardId, numberOfTransactionsReturned }, "ContactGetByCardId");
        }

        public List<PublishedOffer> GetPublishedOffers(string cardId, string itemId)
        {
            return PostData<List<PublishedOffer>>(new { cardId, itemId }, "PublishedOffersGetByCardId");
        }

        public List<SalesEntry> GetSalesEntriesByCardId(string cardId, int maxNumberOfEntries)
        {
            return PostData<List<SalesEntry>>(new { cardId, maxNumberOfEntries }, "SalesEntriesGetByCardId");
        }

        public SalesEntry GetSalesEntryById(string entryId, DocumentIdType type)
        {
            return PostData<SalesEntry>(new { entryId, type }, "SalesEntryGet");
        }

        /// <summary>
        /// The server gives the new member its contact and card numbers.
        /// </summary>
        public MemberContact ContactCreate(MemberContact contact)
        {
            // The contact is wrapped under a single contact property, so it is sent as one named
            // argument rather than as its own fields at the top level.
            return PostData<MemberContact>(new { contact }, "ContactCreate");
        }
    }
}
