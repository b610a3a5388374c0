/*
 * Prices a retail item for a transaction. It asks the transaction repository for the price at the
 * transaction's store and writes that price onto the item as Money in the store's currency.
 */
using System.Runtime.Serialization;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;

namespace MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators
{
    [DataContract(Namespace = "http://pos.example/PosService/Pos/2017")]
    public class DefaultPriceCalculator : PriceCalculator
    {
        [DataMember]
        public ILocalTransactionRepository TransactionRepository { get; set; }

        public DefaultPriceCalculator(ILocalTransactionRepository iTransactionRepository)
        {
            TransactionRepository = iTransactionRepository;
        }

        public override DataModel.Pos.Items.RetailItem CalculateItemPrice(DataModel.Pos.Items.RetailItem item, RetailTransaction retailTransaction)
        {
            string variantCode = string.Empty;
            string uomItemCode = string.Empty; // Default empty

            // A missing variant or unit of measure is sent as an empty code rather than null.
            if (item.SelectedVariant != null)
                variantCode = item.SelectedVariant.Id;
            if (item.UnitOfMeasure != null)
                uomItemCode = item.UnitOfMeasure.Id;

            decimal price = TransactionRepository.GetItemPrice(retailTransaction.Terminal.Store.Id, item.Id, variantCode, uomItemCode, string.Empty, string.Empty);

            // A repository price of zero is treated as no price, so the item's own UnitPrice is
            // used instead; in either case the passed item is modified and the same instance is
            // returned.
            if (price != decimal.Zero)
                item.Price = new DataModel.Base.Retail.Money(price, retailTransaction.Terminal.Store.Currency);
            else
                item.Price = new DataModel.Base.Retail.Money(item.UnitPrice, retailTransaction.Terminal.Store.Currency);

            return item;
        }
    }
}
