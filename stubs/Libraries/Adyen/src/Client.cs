// Stand-in for Adyen.Client and Adyen.Config of the Adyen library: the key and endpoints the services use,
// and the log callback they write their requests and responses to.
using Environment = Adyen.Model.Enum.Environment;

namespace Adyen
{
    public class Client
    {
        public delegate void CallbackLogHandler(string message);

        public event CallbackLogHandler LogCallback;

        public Client(string xapikey, Environment environment)
        {
            Config = new Config { XApiKey = xapikey };
        }

        public Client(string xapikey, Environment environment, string liveEndpointUrlPrefix) : this(xapikey, environment)
        {
        }

        public Config Config { get; set; }

        public void LogLine(string message) => LogCallback?.Invoke(message);
    }

    public class Config
    {
        public string XApiKey { get; set; }
        public string MerchantAccount { get; set; }
        public string Endpoint { get; set; }
        public string CloudApiEndPoint { get; set; }
    }
}

namespace Adyen.Model.Enum
{
    public enum Environment
    {
        Test,
        Live
    }
}

namespace Adyen.Constants
{
    // The library's constants; none is called.
    internal static class ClientConfig
    {
    }
}
