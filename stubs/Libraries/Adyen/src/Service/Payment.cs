// Stand-in for the classic Payments API services of the Adyen library (Adyen.Service.Payment and
// Adyen.Service.Modification): plain answers, no network.
using Adyen.Model;
using Adyen.Model.Modification;

namespace Adyen.Service
{
    public class Payment
    {
        public Payment(Client client)
        {
        }

        public Task<PaymentResult> AuthoriseAsync(PaymentRequest paymentRequest) => Task.FromResult(new PaymentResult());
    }

    public class Modification
    {
        public Modification(Client client)
        {
        }

        public ModificationResult AdjustAuthorisation(AdjustAuthorisationRequest request) => new ModificationResult();

        public ModificationResult Capture(CaptureRequest request) => new ModificationResult();

        public ModificationResult Cancel(CancelRequest request) => new ModificationResult();
    }
}
