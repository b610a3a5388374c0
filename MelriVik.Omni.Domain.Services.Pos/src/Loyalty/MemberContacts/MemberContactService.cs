using System.Threading.Tasks;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;

namespace MelriVik.Omni.Domain.Services.Loyalty.MemberContacts
{
    /// <summary>
    /// What every member contact service does, whichever repository it is handed.
    /// </summary>
    public class MemberContactService
    {
        /// <summary>
        /// Creates the member on the back office. With getFullContact the member is then read back
        /// by its card, with the account and cards the back office gave it.
        /// </summary>
        public async Task<MemberContact> CreateMemberContactAsync(ILoyaltyContactRepository loyaltyContactRepository, MemberContact contact, bool getFullContact)
        {
            return await Task.Run(() =>
            {
                var created = loyaltyContactRepository.ContactCreate(contact);
                if (getFullContact && created?.Cards.Count > 0)
                {
                    return loyaltyContactRepository.ContactGetByCardId(created.Cards[0].Id, 0);
                }
                return created;
            });
        }
    }
}
