/*
 * Represents a staff member with login fields, a blocked flag and optional date, and a permission
 * list. Each Can check returns true for a manager or for the matching permission, and all checks
 * go through HasPermission, which scans Permissions again on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    public class Staff
    {
        public string Id { get; set; }
        public string NameOnPOS { get; set; }
        public string Password { get; set; }
        public bool ChangePassword { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Blocked { get; set; }
        public DateTime? BlockingDate { get; set; }
        public List<StaffPermission> Permissions { get; set; }

        public Staff(string id)
        {
            Id = id;
            // Permissions starts empty, so every check returns false until entries are added.
            Permissions = new List<StaffPermission>();
        }

        public bool IsManager()
        {
            return HasPermission(PermissionEntry.ManagerPrivileges);
        }

        public bool CanVoidLine()
        {
            return IsManager() || HasPermission(PermissionEntry.VoidLine);
        }

        public bool CanVoidTransaction()
        {
            return IsManager() || HasPermission(PermissionEntry.VoidTransaction);
        }

        public bool CanReturnInTransaction()
        {
            return IsManager() || HasPermission(PermissionEntry.ReturnInTransaction);
        }

        public bool CanSuspendTransaction()
        {
            return IsManager() || HasPermission(PermissionEntry.SuspendTransaction);
        }

        /// <summary>
        /// A permission counts only when it is a yes/no permission set to yes.
        /// </summary>
        private bool HasPermission(PermissionEntry entry)
        {
            // Both the Entry must match and Value must be a boxed bool true; a string "true" or a
            // false bool does not count.
            return Permissions.Any(p => p.Entry == entry && p.Value is bool granted && granted);
        }
    }
}
