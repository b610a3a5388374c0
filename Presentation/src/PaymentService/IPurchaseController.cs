/*
 * Declares purchase flow operations: receipt printing for an authorization status, transaction
 * recovery, voiding by EFT transaction id, a signature screen and status checks.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.Services.Pos.Setting;
using System;
using System.Threading.Tasks;

namespace PaymentService
{
    public interface IPurchaseController
    {        
        Task PrintReceipts(AuthorizationStatus authorizationStatus);
        Task RecoverTransaction();
        void Void(string eftTransactionId);
        void SignatureScreen();
        void CheckTransactionStatus();
    }
}
