/*
 * Provides staff lookup and login by opening a new Connection for each call and delegating to
 * UserProvider. Any failure is wrapped in a POSSQLException carrying a status code for that
 * operation, except a rejected login, which passes through unwrapped.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Setup.Exceptions;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using MelriVik.Omni.Domain.Services.Pos.Staffs;

namespace Infrastructure.Data.SQLite.Pos.Users
{
    public class UserRepository : IStaffRepository
    {        
        public Staff GetUser(string userId)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    UserProvider provider = new UserProvider();
                    return provider.Get(conn, userId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetUserError, ex);
            }
        }

        public Staff LoginUser(string userId, string password)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    UserProvider provider = new UserProvider();
                    Staff result = provider.LoginUser(conn, userId, password);

                    // An UnknownStaff result is turned into InvalidUsernamePasswordException
                    // instead of being returned as a user.
                    if (result is UnknownStaff)
                    {
                        throw new InvalidUsernamePasswordException();
                    }
                    else
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // The login rejection is rethrown unchanged so callers see it rather than a
                // wrapped database error; every other exception is wrapped.
                if (ex is InvalidUsernamePasswordException)
                {
                    throw;
                }
                throw new POSSQLException(SQLStatusCode.LoginUserError, ex);
            }
        }
    }
}
