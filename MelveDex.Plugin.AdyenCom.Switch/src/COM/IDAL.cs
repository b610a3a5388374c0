using Adyen.Model.Nexo;
using Adyen.Model.Nexo.Message;
using MelveDex.Domain;
using System.Threading.Tasks;

namespace MelveDex.Plugin.AdyenCom.Switch.COM
{
    /// <summary>
    /// The data layer an Adyen plugin reaches Adyen through: built from the plugin's settings, it sends a
    /// Terminal API request and returns the reply.
    /// </summary>
    public interface IDAL
    {
        void InitializeConnection(ISettingsService ss);
        Task<SaleToPOIResponse> ProcessTransactionAsync(SaleToPOIRequest requestData);
    }
}
