using System;

namespace MelriVik.Omni.Licence
{
    /// <summary>
    /// Password checks for staff and managers.
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// The staff table keeps the password as it was replicated, in a column that compares
        /// without case, and the local login trims what was typed. The same rule applies here:
        /// the trimmed entry must equal the stored password, ignoring case. A missing password
        /// on either side never matches.
        /// </summary>
        public static bool CheckPasswordValidity(string enteredPassword, string storedPassword)
        {
            if (enteredPassword == null || storedPassword == null)
            {
                return false;
            }
            return string.Equals(enteredPassword.Trim(), storedPassword, StringComparison.OrdinalIgnoreCase);
        }
    }
}
