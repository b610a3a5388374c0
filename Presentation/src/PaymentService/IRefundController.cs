/*
 * Declares refund flow operations: receipt printing for an authorization status, voiding by EFT
 * transaction id, error handling and status checks.
 */
using System;
using System.Threading.Tasks;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;

namespace PaymentService
{
    public interface IRefundController
    {
        Task PrintReceipts(AuthorizationStatus authorizationStatus);
        void Void(string eftTransactionId);
        Task HandleError(Exception exception);
        void CheckTransactionStatus();
    }
}
