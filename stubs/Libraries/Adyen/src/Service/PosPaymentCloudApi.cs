// Stand-in for Adyen.Service.PosPaymentCloudApi of the Adyen library: the Terminal API in Adyen's cloud,
// answered here, without network, by a plain stand-in of the payment service and its terminal. A card payment
// or refund is approved, except an amount whose last three digits in minor units are 123, which is refused as
// in Adyen's test environment; a reversal of a transaction it approved is approved; a status request repeats
// the last answer.
using Adyen.Model.Nexo;

namespace Adyen.Service
{
    public class PosPaymentCloudApi
    {
        /// <summary>
        /// Static, so every instance shares the approved IDs and the last answer for the life of
        /// the process; the library's service keeps no such record and sends each request to
        /// Adyen's cloud instead.
        /// </summary>
        static readonly HashSet<string> approved = new HashSet<string>();
        static MessageHeader lastHeader;
        static object lastPayload;
        readonly Client client;

        public PosPaymentCloudApi(Client client)
        {
            this.client = client;
        }

        public Task<SaleToPOIResponse> TerminalApiCloudSynchronousAsync(SaleToPOIMessage saleToPoiRequest)
        {
            client.LogLine("Request: " + saleToPoiRequest.MessageHeader.MessageCategory + " " + saleToPoiRequest.MessageHeader.ServiceID);
            MessageHeader header = saleToPoiRequest.MessageHeader;
            header = new MessageHeader { ProtocolVersion = header.ProtocolVersion, MessageClass = header.MessageClass, MessageCategory = header.MessageCategory, MessageType = MessageType.Response, ServiceID = header.ServiceID, SaleID = header.SaleID, POIID = header.POIID };
            object payload;
            lock (approved)
            {
                payload = saleToPoiRequest.MessagePayload switch
                {
                    PaymentRequest payment => Pay(payment),
                    ReversalRequest reversal => Reverse(reversal),
                    _ => new TransactionStatusResponse
                    {
                        Response = lastPayload == null ? Failure(ErrorConditionType.NotFound, "message=No transaction") : new Response { Result = ResultType.Success },
                        RepeatedMessageResponse = new RepeatedMessageResponse
                        {
                            MessageHeader = lastHeader,
                            RepeatedResponseMessageBody = new RepeatedResponseMessageBody { PaymentResponse = lastPayload as PaymentResponse, ReversalResponse = lastPayload as ReversalResponse }
                        }
                    }
                };
                // A status request leaves the last answer as it was, so repeated status requests
                // keep repeating the same payment or reversal.
                if (payload is not TransactionStatusResponse)
                {
                    (lastHeader, lastPayload) = (header, payload);
                }
            }
            client.LogLine("Response: " + header.MessageCategory + " " + header.ServiceID);
            return Task.FromResult(new SaleToPOIResponse { MessageHeader = header, MessagePayload = payload });
        }

        // The asynchronous call is only accepted ("ok"); its result would come as an event notification.
        public Task<SaleToPOIResponse> TerminalApiCloudAsynchronousAsync(SaleToPOIMessage saleToPoiRequest) => Task.FromResult<SaleToPOIResponse>(null);

        static PaymentResponse Pay(PaymentRequest request)
        {
            AmountsReq amounts = request.PaymentTransaction.AmountsReq;
            decimal amount = amounts.RequestedAmount ?? 0;
            // 11.23 becomes 1123, and 1123 % 1000 is 123, so it is refused; −1.23 gives −123 and
            // is approved.
            if ((long)(amount * 100) % 1000 == 123)
            {
                return new PaymentResponse { Response = Failure(ErrorConditionType.Refusal, "refusalReason=214%20Declined%20online&message=DECLINED"), SaleData = request.SaleData };
            }
            PaymentType type = request.PaymentData?.PaymentType ?? PaymentType.Normal;
            return new PaymentResponse
            {
                Response = new Response { Result = ResultType.Success },
                SaleData = request.SaleData,
                POIData = Approve(),
                PaymentResult = new PaymentResult
                {
                    PaymentType = type,
                    AmountsResp = new AmountsResp { Currency = amounts.Currency, AuthorizedAmount = amount },
                    PaymentInstrumentData = new PaymentInstrumentData { CardData = new CardData { PaymentBrand = "mc", MaskedPan = "541333 **** 9999" } }
                },
                PaymentReceipt = Receipts(type == PaymentType.Refund ? "REFUND" : "SALE", FormattableString.Invariant($"{amounts.Currency} {amount:0.00}"))
            };
        }

        static ReversalResponse Reverse(ReversalRequest request)
        {
            // Remove succeeds only once per ID, so a second reversal of the same transaction
            // answers NotFound.
            if (!approved.Remove(request.OriginalPOITransaction.POITransactionID.TransactionID))
            {
                return new ReversalResponse { Response = Failure(ErrorConditionType.NotFound, "message=Original transaction not found") };
            }
            return new ReversalResponse { Response = new Response { Result = ResultType.Success }, POIData = Approve(), PaymentReceipt = Receipts("REVERSAL", "") };
        }

        static POIData Approve()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            approved.Add(id);
            return new POIData { POITransactionID = new TransactionIdentification { TransactionID = id, TimeStamp = DateTime.UtcNow } };
        }

        static Response Failure(ErrorConditionType condition, string additionalResponse) => new Response { Result = ResultType.Failure, ErrorCondition = condition, AdditionalResponse = additionalResponse };

        static PaymentReceipt[] Receipts(string kind, string amount)
        {
            return new[] { DocumentQualifierType.CashierReceipt, DocumentQualifierType.CustomerReceipt }.Select(q => new PaymentReceipt
            {
                DocumentQualifier = q,
                OutputContent = new OutputContent
                {
                    OutputText = new[] { ("header1", q == DocumentQualifierType.CashierReceipt ? "MERCHANT COPY" : "CARDHOLDER COPY"), ("txtype", kind), ("totalAmount", amount), ("approved", "APPROVED") }
                        .Select(t => new OutputText { Text = $"key={t.Item1}&name={Uri.EscapeDataString(t.Item2)}&value=" }).ToArray()
                }
            }).ToArray();
        }
    }
}
