using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MelveDex.Domain.EFT;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using Presentation.Models;
using Presentation.Utils;
using AuthorizationStatus = MelriVik.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus;

namespace PaymentService
{
    /// <summary>
    /// Runs a card purchase, refund or void through the EFT plugin that the settings service
    /// holds. A plugin that drives its terminal itself (IPED) is awaited; one that is another app
    /// (IPIS) is started by its intent, and the paying screen hands the answer back through
    /// OnActivityResult. An approved answer is added to the sale as a card tender line, and the
    /// paying screen is told through its purchase or refund controller.
    /// </summary>
    public class CardPaymentFlow
    {
        public const int RequestCode = 4201;
        private const string ReturnSchema = "melrivikpos";

        private readonly Activity activity;
        private readonly Action<Intent, int> startActivityForResult;
        private readonly TransactionModel transactionModel;
        private IPurchaseController purchaseController;
        private IRefundController refundController;
        private Money pendingAmount;
        private PaymentTransactionType pendingType;

        /// <summary>
        /// A fragment passes its own StartActivityForResult, so the answer of an IPIS plugin comes
        /// back to it rather than to its activity.
        /// </summary>
        public CardPaymentFlow(Activity activity, Action<Intent, int> startActivityForResult = null)
        {
            this.activity = activity;
            this.startActivityForResult = startActivityForResult ?? activity.StartActivityForResult;
            transactionModel = new TransactionModel(activity);
        }

        private static IEFT Eft => AppData.SettingsService.GetEaManagement()?.GetEFT();

        /// <summary>
        /// The amount is the tender to add to the sale; the terminal is asked for its size.
        /// </summary>
        public async Task Purchase(IPurchaseController controller, Money amount)
        {
            purchaseController = controller;
            refundController = null;
            if (!await transactionModel.ValidateCardTenderCanBeAddedToTransaction(amount))
            {
                return;
            }
            var request = new PurchaseRequest { AmountBreakdown = Breakdown(amount), TransactionId = AppData.Transaction.Id };
            await Run(amount, PaymentTransactionType.Payment, ped => ped.PurchaseAsync(request),
                pis => pis.GetPurchaseInitiationService(request, activity.PackageName, ReturnSchema));
        }

        /// <summary>
        /// A refund is recorded as a negative card tender.
        /// </summary>
        public async Task Refund(IRefundController controller, Money amount)
        {
            refundController = controller;
            purchaseController = null;
            var request = new RefundRequest { AmountBreakdown = Breakdown(amount), TransactionId = AppData.Transaction.Id };
            await Run(Negative(amount), PaymentTransactionType.Refund, ped => ped.RefundAsync(request),
                pis => pis.GetRefundInitiationService(request, activity.PackageName, ReturnSchema));
        }

        /// <summary>
        /// Voids an earlier card payment at the terminal; nothing is added to the sale. True when
        /// the terminal approved it (an IPIS plugin answers later, through OnActivityResult).
        /// </summary>
        public async Task<bool> Void(string eftTransactionId, Money amount)
        {
            var request = new VoidRequest { AmountBreakdown = Breakdown(amount), TransactionId = AppData.Transaction.Id };
            request.OriginalIds.EFTTransactionId = eftTransactionId;
            return await Run(amount, PaymentTransactionType.Void, ped => ped.VoidAsync(request),
                pis => pis.GetVoidInitiationService(request, activity.PackageName, ReturnSchema));
        }

        /// <summary>
        /// Asks the terminal for its last transaction, after a purchase whose outcome is not
        /// known, and records it when it was approved.
        /// </summary>
        public async Task RecoverLastTransaction(Money amount)
        {
            await Run(amount, PaymentTransactionType.Payment, ped => ped.GetLastTransactionAsync(),
                pis => pis.GetLastTransaction(activity.PackageName, ReturnSchema));
        }

        /// <summary>
        /// True when the result is the approved answer of an IPIS plugin started here.
        /// </summary>
        public async Task<bool> OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode != RequestCode || !(Eft is IPIS pis))
            {
                return false;
            }
            try
            {
                var response = pis.ProcessResponse(new AndroidResponse { Intent = data, Context = activity, ResultCode = (int)resultCode });
                return await Record(response, pendingAmount, pendingType);
            }
            catch (Exception ex)
            {
                await HandleError(ex);
            }
            return false;
        }

        private async Task<bool> Run(Money amount, PaymentTransactionType type, Func<IPED, Task<TransactionResponse>> ped, Func<IPIS, object> pis)
        {
            try
            {
                var eft = Eft;
                if (eft is IPED pedEft)
                {
                    return await Record(await ped(pedEft), amount, type);
                }
                else if (eft is IPIS pisEft)
                {
                    pendingAmount = amount;
                    pendingType = type;
                    startActivityForResult((Intent)pis(pisEft), RequestCode);
                }
                else
                {
                    throw new EFTException(EFTException.EFTErrorCode.EFT_DEVICE_NOT_REACHABLE, "No card payment plugin is set up.");
                }
            }
            catch (Exception ex)
            {
                await HandleError(ex);
            }
            return false;
        }

        /// <summary>
        /// An approved purchase or refund becomes a tender line; one the sale cannot take is
        /// voided at the terminal again. An answer without a known outcome makes the screen check
        /// it.
        /// </summary>
        private async Task<bool> Record(TransactionResponse response, Money amount, PaymentTransactionType type)
        {
            if (response == null || response.AuthorizationStatus == MelveDex.Domain.EFT.AuthorizationStatus.NotDefined)
            {
                purchaseController?.CheckTransactionStatus();
                refundController?.CheckTransactionStatus();
                return false;
            }

            var status = response.AuthorizationStatus == MelveDex.Domain.EFT.AuthorizationStatus.Approved ? AuthorizationStatus.Authorized : AuthorizationStatus.Invalid;
            if (type == PaymentTransactionType.Void)
            {
                return status == AuthorizationStatus.Authorized;
            }
            if (status == AuthorizationStatus.Authorized)
            {
                bool added = transactionModel.AddCardTender(amount, AppData.Transaction, string.Empty, response.CardDetails?.CardNumber, response.CardDetails?.CardIssuer,
                    response.EftMessage, response.Ids?.EFTTransactionId, Verification(response.VerificationMethod), status, type,
                    Lines(response.CustomerReceipt), Lines(response.MerchantReceipt));
                if (!added)
                {
                    purchaseController?.Void(response.Ids?.EFTTransactionId);
                    refundController?.Void(response.Ids?.EFTTransactionId);
                    return false;
                }
                if (Verification(response.VerificationMethod) == VerificationMethod.Signature)
                {
                    purchaseController?.SignatureScreen();
                }
            }

            if (purchaseController != null)
            {
                await purchaseController.PrintReceipts(status);
            }
            else if (refundController != null)
            {
                await refundController.PrintReceipts(status);
            }
            return status == AuthorizationStatus.Authorized;
        }

        private async Task HandleError(Exception exception)
        {
            if (refundController != null)
            {
                await refundController.HandleError(exception);
            }
            else
            {
                await new BaseModel(activity).HandleUIExceptionAsync(exception);
                if (purchaseController != null && exception is EFTException eftException && eftException.ErrorCode == EFTException.EFTErrorCode.EFT_TIMEOUT)
                {
                    await purchaseController.RecoverTransaction();
                }
            }
        }

        private static AmountBreakdown Breakdown(Money amount)
        {
            var breakdown = new AmountBreakdown { TotalAmount = Math.Abs(amount.Value) };
            if (Enum.TryParse(amount.Currency?.Id, out CurrencyCode currencyCode))
            {
                breakdown.CurrencyCode = currencyCode;
            }
            return breakdown;
        }

        private static Money Negative(Money amount)
        {
            return new Money(-Math.Abs(amount.Value), amount.Currency);
        }

        private static VerificationMethod Verification(EFTVerificationMethod method)
        {
            switch (method)
            {
                case EFTVerificationMethod.Signature:
                case EFTVerificationMethod.OnlinePinAndSignature:
                case EFTVerificationMethod.OfflinePinAndSignature:
                    return VerificationMethod.Signature;
                case EFTVerificationMethod.OnlinePin:
                case EFTVerificationMethod.OfflinePin:
                    return VerificationMethod.Pin;
                case EFTVerificationMethod.ChipAccount:
                case EFTVerificationMethod.Contactless:
                    return VerificationMethod.OnDevice;
                default:
                    return VerificationMethod.None;
            }
        }

        private static List<string> Lines(Receipt receipt)
        {
            return receipt?.Lines?.Select(x => x.Line).ToList();
        }
    }
}
