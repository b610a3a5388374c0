using System.Threading.Tasks;

namespace MelveDex.Domain.EFT
{
    /// <summary>
    /// Marks a plugin's payment side; what it can do is told by IPED, IPIS and IPayFeatureFlag.
    /// </summary>
    public interface IEFT
    {
    }

    public interface IPayFeatureFlag
    {
        bool IsCashbackFromPOS { get; }
        bool IsCashbackOnTerminal { get; }
        bool IsTipFromPOS { get; }
        bool IsTipOnTerminal { get; }
        bool IsSurchargeFromPOS { get; }
        bool IsTaxFromPOS { get; }
        bool IsManualEntryFromPOS { get; }
        bool IsMOTOFromPOS { get; }
        bool IsTokenInResponse { get; }
        bool IsTokenEFT { get; }
        bool IsReferencedRefund { get; }
        bool IsStandaloneRefund { get; }
        bool IsProductLevelBlocking { get; }
        bool IsVoidAny { get; }
        bool IsVoucher { get; }
        bool IsReceiptInResponse { get; }
        bool IsVoidHandledAsRefund { get; }
        bool IsForceFlagPossible { get; }
        bool IsInstallmentFromPOS { get; }
        bool IsInstallmentFromPED { get; }
    }

    /// <summary>
    /// A terminal the POS talks to directly and awaits.
    /// </summary>
    public interface IPED
    {
        event EFTProgressUpdate ProgressUpdate;
        Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest);
        Task<TransactionResponse> RefundAsync(RefundRequest refundRequest);
        Task<TransactionResponse> VoidAsync(VoidRequest voidRequest);
        Task<TransactionResponse> GetLastTransactionAsync();
    }

    /// <summary>
    /// A payment app reached App2App: each call gives the intent to start, and the app's answer
    /// comes back through ProcessResponse.
    /// </summary>
    public interface IPIS
    {
        object GetPurchaseInitiationService(PurchaseRequest request, string applicationName, string schema);
        object GetRefundInitiationService(RefundRequest request, string applicationName, string schema);
        object GetVoidInitiationService(VoidRequest request, string applicationName, string schema);
        object GetLastTransaction(string applicationName, string schema);
        TransactionResponse ProcessResponse(AndroidResponse androidResponse);
        TransactionType GetTransactionType(AndroidResponse androidResponse);
    }

    public interface IReport
    {
        Task<ReportResponse> ZReportAsync();
        Task<ReportResponse> XReportAsync();
    }

    public interface IPreAuth
    {
    }

    public interface IUpdatePreAuth
    {
    }

    public interface ICancelPreAuth
    {
    }
}
