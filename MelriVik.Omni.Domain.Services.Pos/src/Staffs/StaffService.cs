/*
 * Fetches staff records and checks login credentials by forwarding each call to the
 * IStaffRepository given at construction, without changing arguments or results. The Async
 * variants wrap the same calls in Task.Run, so they behave the same but run on the thread pool.
 */
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using System.Threading.Tasks;

namespace MelriVik.Omni.Domain.Services.Pos.Staffs
{
    public class StaffService
    {
        private IStaffRepository iRepository;

        public StaffService(IStaffRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public Staff GetUser(string userId)
        {
            return iRepository.GetUser(userId);
        }

        public Staff LoginUser(string userId, string password)
        {
            return iRepository.LoginUser(userId, password);
        }

        public async Task<Staff> GetUserAsync(string userId)
        {
            return await Task.Run(() => GetUser(userId));
        }

        public async Task<Staff> LoginUserAsync(string userId, string password)
        {
            return await Task.Run(() => LoginUser(userId, password));
        }
    }
}
