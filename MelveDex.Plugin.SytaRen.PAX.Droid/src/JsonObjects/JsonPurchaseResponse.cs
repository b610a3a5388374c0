/*
 * Carries the fields of a purchase response as plain get/set properties with no logic of its own;
 * the property names keep their lower camel case, so any name-based mapping onto them must match
 * that spelling exactly.
 */
namespace MelveDex.Plugin.SytaRen.PAX.Droid.JsonObjects
{
    internal class JsonPurchaseResponse
    {
        public string acquirerID { get; set; }
        public string acquirerName { get; set; }
        public decimal amount { get; set; }
        public string applicationID { get; set; }
        public string applicationLabel { get; set; }
        public string authorizationCode { get; set; }
        public string cardInputType { get; set; }
        public int cardType { get; set; }
        /// <summary>
        /// dccAmount and dccPrecision are ints while amount is a decimal; nothing here relates or
        /// converts them.
        /// </summary>
        public int dccAmount { get; set; }
        public int dccPrecision { get; set; }
        public string hostTimeStamp { get; set; }
        public string maskedPan { get; set; }
        public string actionCode { get; set; }
        public string callerTrxId { get; set; }
        public string onlineID { get; set; }
        public string receipt { get; set; }
        public string stan { get; set; }
        public string applName { get; set; }
        public string message { get; set; }
        public string operation { get; set; }
        public string operationType { get; set; }
        public string result { get; set; }
        public string binOrAbi { get; set; }
        public string cardholderName { get; set; }
    }
}
