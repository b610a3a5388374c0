/*
 * Back office operations on loyalty members: search by type and text, fetch by card id with a
 * number of transactions, published offers for a card and item, a card's sales entries, one sales
 * entry by id and document type, and creating a member.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;

namespace MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts
{
    /// <summary>
    /// The loyalty members on the back office.
    /// </summary>
    public interface ILoyaltyContactRepository
    {
        List<MemberContact> MemberContactSearch(ContactSearchType searchType, string search, int maxNumberOfRowsReturned);
        MemberContact ContactGetByCardId(string cardId, int numberOfTransactionsReturned);
        List<PublishedOffer> GetPublishedOffers(string cardId, string itemId);
        List<SalesEntry> GetSalesEntriesByCardId(string cardId, int maxNumberOfEntries);
        SalesEntry GetSalesEntryById(string entryId, DocumentIdType type);
        MemberContact ContactCreate(MemberContact contact);
    }
}
