/*
 * Finds an item's VAT percentage by looking up a key in a table that is loaded once from the
 * transaction repository at construction. The key joins the customer's or the store's tax group
 * with the item's tax group.
 */
using System;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators
{
    [DataContract(Namespace = "http://pos.example/PosService/Pos/2017")]
    public class VATTaxCalculator : TaxCalculator
    {
        [DataMember]
        public Dictionary<string, string> TaxSetup { get; set; }

        public VATTaxCalculator(ILocalTransactionRepository iTransactionRepository)
        {
            TaxSetup = new Dictionary<string, string>();

            TaxSetup = iTransactionRepository.GetTaxSetup();                        
        }

        public override decimal GetItemTaxPercentage(DataModel.Pos.Items.RetailItem item, RetailTransaction retailTransaction)
        {
            string customerTaxGroup = string.Empty;;
            // Without a customer the store's tax group is used; a customer whose TaxGroup is empty
            // leaves the group empty, which gives a key of ";" followed by the item group.
            if (retailTransaction.Customer == null)
                customerTaxGroup = retailTransaction.Terminal.Store.TaxGroupId;                
            else if(!string.IsNullOrEmpty(retailTransaction.Customer.TaxGroup))
                customerTaxGroup = retailTransaction.Customer.TaxGroup;

            // Example: store group S1 and item group V2 give the key "S1;V2". A stored value of
            // "24" returns 24, while a missing key returns zero. Convert.ToDecimal parses the
            // value with the current culture.
            string taxcode = customerTaxGroup + ";" + item.TaxGroupId;

            string taxPercentage = string.Empty;
            if(TaxSetup.TryGetValue(taxcode, out taxPercentage))
                return Convert.ToDecimal(taxPercentage);            
            else            
                return decimal.Zero;            
        }        
    }
}
