/*
 * Finds a staff member by user id, or by id and password.
 */
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.Services.Pos.Staffs
{
    public interface IStaffRepository
    {
        Staff GetUser(string userId);
        Staff LoginUser(string userId, string password);
    }
}
