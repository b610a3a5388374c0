/*
 * Names a variant by id and first dimension; ToString prefers Dimension1 over Id.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public class VariantRegistration
    {
        public string Id { get; set; }
        public string Dimension1 { get; set; }

        public VariantRegistration(string id)
        {
            Id = id;
        }

        public override string ToString()
        {
            // Id "V1" with Dimension1 "Red" prints "Red"; with Dimension1 null or empty it prints
            // "V1".
            return string.IsNullOrEmpty(Dimension1) ? Id : Dimension1;
        }
    }
}
