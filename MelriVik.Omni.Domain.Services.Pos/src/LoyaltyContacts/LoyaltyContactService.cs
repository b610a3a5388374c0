/*
 * Looks up loyalty member contacts, their published offers and their sales entries. Each call is
 * handed to an ILoyaltyContactRepository that the caller passes in, so the class keeps no
 * repository field of its own and one instance can serve any repository. Each synchronous method
 * forwards its arguments and adds a fixed result limit where the repository asks for one. Each
 * Async method runs its synchronous counterpart on the thread pool through Task.Run and awaits it,
 * so results and exceptions are the same, only off the calling thread.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using System.Threading.Tasks;
using System.Linq;
using MelriVik.Omni.Domain.Services.Loyalty.MemberContacts;

namespace MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts
{
    public class LoyaltyContactService : MemberContactService
    {   
        public MemberContact GetLoyaltyContactByPhoneNumber(ILoyaltyContactRepository loyaltyContactRepository, string phoneNumber)
        {
            // Searches by phone with a limit of 500 and keeps only the first hit; FirstOrDefault
            // yields null when the search returns an empty list, so callers must handle a missing
            // contact.
            return loyaltyContactRepository.MemberContactSearch(ContactSearchType.Phone, phoneNumber, 500).FirstOrDefault();
        }
        public MemberContact GetLoyaltyContactByEmail(ILoyaltyContactRepository loyaltyContactRepository, string email)
        {
            // Same pattern as the phone lookup: the first of up to 500 email matches, or null when
            // none match.
            return loyaltyContactRepository.MemberContactSearch(ContactSearchType.Email, email, 500).FirstOrDefault();
        }
        public List<MemberContact> ContactSearch(ILoyaltyContactRepository loyaltyContactRepository, ContactSearchType searchType, string search)
        {
            // Returns the whole list, capped at 500 entries, for whichever search type the caller
            // picks.
            return loyaltyContactRepository.MemberContactSearch(searchType, search, 500);
        }
        public MemberContact ContactGetByCardId(ILoyaltyContactRepository loyaltyContactRepository, string cardId)
        {
            // The card lookup passes a limit of 100 rather than the 500 used by the searches.
            return loyaltyContactRepository.ContactGetByCardId(cardId, 100);
        }
        public List<PublishedOffer> GetPublishedOffers(ILoyaltyContactRepository loyaltyContactRepository, string cardId, string itemId)
        {            
            return loyaltyContactRepository.GetPublishedOffers(cardId, itemId);
        }
        public List<SalesEntry> GetSalesEntriesByCardId(ILoyaltyContactRepository loyaltyContactRepository, string cardId, int maxNumberOfEntries)
        {
            return loyaltyContactRepository.GetSalesEntriesByCardId(cardId, maxNumberOfEntries);
        }
        /// <summary>
        /// Private, so GetSalesEntryByIdAsync below is the only way other code reaches this lookup.
        /// </summary>
        private SalesEntry GetSalesEntryById(ILoyaltyContactRepository loyaltyContactRepository, string entryId, DocumentIdType type)
        {
            return loyaltyContactRepository.GetSalesEntryById(entryId, type);
        }
        public async Task<MemberContact> GetLoyaltyContactByPhoneNumberAsync(ILoyaltyContactRepository loyaltyContactRepository, string phoneNumber)
        {
            return await Task.Run(() => GetLoyaltyContactByPhoneNumber(loyaltyContactRepository, phoneNumber));
        }
        public async Task<MemberContact> GetLoyaltyContactByEmailAsync(ILoyaltyContactRepository loyaltyContactRepository, string email)
        {
            return await Task.Run(() => GetLoyaltyContactByEmail(loyaltyContactRepository, email));
        }        
        public async Task<List<MemberContact>> ContactSearchAsync(ILoyaltyContactRepository loyaltyContactRepository, ContactSearchType searchType, string search)
        {
            return await Task.Run(() => ContactSearch(loyaltyContactRepository, searchType, search));
        }
        public async Task<MemberContact> ContactGetByCardIdAsync(ILoyaltyContactRepository loyaltyContactRepository, string cardId)
        {
            return await Task.Run(() => ContactGetByCardId(loyaltyContactRepository, cardId));
        }
        public async Task<List<PublishedOffer>> GetPublishedOffersAsync(ILoyaltyContactRepository loyaltyContactRepository, string cardId, string itemId)
        {
            return await Task.Run(() => GetPublishedOffers(loyaltyContactRepository, cardId, itemId));
        }
        public async Task<List<SalesEntry>> GetSalesEntriesByCardIdAsync(ILoyaltyContactRepository loyaltyContactRepository, string cardId, int maxNumberOfEntries)
        {
            return await Task.Run(() => GetSalesEntriesByCardId(loyaltyContactRepository, cardId, maxNumberOfEntries));
        }
        public async Task<SalesEntry> GetSalesEntryByIdAsync(ILoyaltyContactRepository loyaltyContactRepository, string entryId, DocumentIdType type)
        {
            return await Task.Run(() => GetSalesEntryById(loyaltyContactRepository, entryId, type));
        }
    }
}
