/*
 * Holds only a deletion flag for a replicated discount validation.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplDiscountValidation
    {
        public bool IsDeleted { get; set; }
    }
}
