/*
 * Declares the device-side transaction store. The unfinished sale is saved whole, fetched as the
 * first one and deleted by id. Offline transactions are posted into a queue, then counted, read,
 * marked and deleted, with a recursive flag on the single, list and delete calls. The journal
 * saves, loads and recovers whole RetailTransaction objects. Most queue calls take an
 * ILocalServiceContext that defaults to null, so callers may leave it out.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;

namespace MelriVik.Omni.Domain.Services.Pos.Transactions
{
    /// <summary>
    /// The transactions kept on the device: the unfinished sale, the offline queue and the journal,
    /// with the local price and tax setup.
    /// </summary>
    public interface ILocalTransactionRepository
    {
        decimal GetItemPrice(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode);
        /// <summary>
        /// The tax setup comes back as plain string pairs, so any typed meaning is up to the
        /// caller.
        /// </summary>
        Dictionary<string, string> GetTaxSetup();
        void SaveUnfinishedTransaction(RetailTransaction transaction);
        void DeleteUnfinishedTransaction(string id, ILocalServiceContext context = null);
        RetailTransaction GetFirstUnfinishedTransaction(ILocalServiceContext context = null);
        void PostOffLineTransaction(OffLineTransaction transaction);
        void UpdateTransactionEmail(RetailTransaction transaction, string email, ILocalServiceContext context = null);
        void MarkOffLineTransactionEmailAsSent(string transactionID, ILocalServiceContext context = null);
        /// <summary>
        /// Marking a queued entry as posted passes its current id together with the new id and
        /// transaction number.
        /// </summary>
        void MarkOffLineTransactionAsPosted(string transactionID, string newID, string newTransactionNumber, ILocalServiceContext context = null);
        long GetOffLineTransactonCount(ILocalServiceContext context = null);
        OffLineTransaction GetFirstOffLineTransaction(bool recursive, ILocalServiceContext context = null);
        OffLineTransaction GetOffLineTransaction(string id, ILocalServiceContext context = null);
        List<OffLineTransaction> GetOffLineTransactions(bool recursive, ILocalServiceContext context = null);
        void DeleteOffLineTransaction(string id, bool recursive, ILocalServiceContext context = null);
        void SaveTransactionToJournal(RetailTransaction transaction);
        List<RetailTransaction> LoadTransactionsFromJournal();
        RetailTransaction LoadTransactionFromJournal(string id);
        void RecoverRetailTransaction(RetailTransaction transaction);
    }
}
