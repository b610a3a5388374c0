/*
 * Wraps one batch of replicated variant registrations with the RecordsRemaining count and the
 * LastKey and MaxKey strings; the constructor makes ItemVariantRegistrations an empty list, not
 * null.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItemVariantRegistrationResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplItemVariantRegistration> ItemVariantRegistrations { get; set; }

        public ReplItemVariantRegistrationResponse()
        {
            ItemVariantRegistrations = new List<ReplItemVariantRegistration>();
        }
    }
}
