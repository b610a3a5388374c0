// Stand-in for the classic Payments API models of the Adyen library (authorisation and its modifications).
// No member of them is called.
namespace Adyen.Model
{
    public class PaymentRequest
    {
    }

    public class PaymentResult
    {
    }
}

namespace Adyen.Model.Modification
{
    public class AdjustAuthorisationRequest
    {
    }

    public class CaptureRequest
    {
    }

    public class CancelRequest
    {
    }

    public class ModificationResult
    {
    }
}
