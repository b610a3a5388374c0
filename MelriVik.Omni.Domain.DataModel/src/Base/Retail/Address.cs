using System.Linq;

namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public class Address
    {
        public string Address1 { get; set; }
        public string City { get; set; }
        public string StateProvinceRegion { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public string CellPhoneNumber { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The address on one line: street, post code and city, country; empty parts are left out.
        /// </summary>
        public string FormatAddress
        {
            get
            {
                var town = string.Join(" ", new[] { PostCode, City }.Where(x => !string.IsNullOrEmpty(x)));
                return string.Join(", ", new[] { Address1, town, Country }.Where(x => !string.IsNullOrEmpty(x)));
            }
        }
    }
}
