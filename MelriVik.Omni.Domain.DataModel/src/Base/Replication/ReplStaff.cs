/*
 * Holds one staff record as replicated: ids, names, password fields, blocking and a deletion flag.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStaff
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string StoreId { get; set; }
        public string Password { get; set; }
        public bool ChangePassword { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Blocked { get; set; }
        /// <summary>
        /// A plain DateTime here but nullable in Staff, so an unset value arrives as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime BlockingDate { get; set; }
        public string NameOnReceipt { get; set; }
        public bool IsDeleted { get; set; }
    }
}
