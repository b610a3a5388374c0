// Stand-in for the Nets SmartPOS SDK's LegacyClient (EU.Nets.Lab.Smartpos.Sdk.Client): builds the intents that
// start the Nets payment app and reads the results it sends back.
using Android.Content;
using EU.Nets.Lab.Smartpos.Sdk.Payload;

namespace EU.Nets.Lab.Smartpos.Sdk.Client
{
    public static class LegacyClient
    {
        public const string PaymentAction = "eu.nets.lab.smartpos.sdk.PAYMENT";
        public const string RefundAction = "eu.nets.lab.smartpos.sdk.REFUND";
        public const string StatusAction = "eu.nets.lab.smartpos.sdk.TRANSACTION_STATUS";
        public const string RequestExtra = "eu.nets.lab.smartpos.sdk.REQUEST";
        public const string PaymentResultExtra = "eu.nets.lab.smartpos.sdk.PAYMENT_RESULT_EXTRA";
        public const string RefundResultExtra = "eu.nets.lab.smartpos.sdk.REFUND_RESULT_EXTRA";
        public const string StatusResultExtra = "eu.nets.lab.smartpos.sdk.TRANSACTION_STATUS_RESULT";

        public static Intent PaymentIntent(PaymentData paymentData) => new Intent(PaymentAction).PutExtra(RequestExtra, paymentData);

        public static Intent RefundIntent(RefundData refundData) => new Intent(RefundAction).PutExtra(RequestExtra, refundData);

        public static Intent StatusIntent(TransactionStatusRequest request) => new Intent(StatusAction).PutExtra(RequestExtra, request);

        // A reply without a result (the app was closed) gives a payment with no result.
        public static PaymentResult ExtractPaymentResult(Intent intent, int resultCode, PaymentData paymentData)
        {
            return intent?.Extras?.GetParcelable(PaymentResultExtra) as PaymentResult
                ?? new PaymentResult(paymentData, PaymentStatus.NoResult, TargetMethod.Cancelled, new Dictionary<string, AuxValue>());
        }

        public static RefundResult ExtractRefundResult(Intent intent, int resultCode, RefundData refundData)
        {
            return intent?.Extras?.GetParcelable(RefundResultExtra) as RefundResult
                ?? new RefundResult(refundData, RefundStatus.NoResult, TargetMethod.Cancelled, new Dictionary<string, AuxValue>());
        }

        public static ITransactionPayload ExtractStatusResult(Intent intent, int resultCode) => intent?.Extras?.GetParcelable(StatusResultExtra) as ITransactionPayload;
    }
}
