// Stand-in for the Nets SmartPOS SDK's Gson (EU.Nets.Lab.Smartpos.Sdk.Gson): the SDK's payloads as JSON text,
// here through Newtonsoft.Json.
using Newtonsoft.Json;

namespace EU.Nets.Lab.Smartpos.Sdk.Gson
{
    public static class GsonExtensions
    {
        public static Gson NetsSdkGson() => new Gson();
    }

    public sealed class Gson : Java.Lang.Object
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public string ToJson(Java.Lang.Object src) => JsonConvert.SerializeObject(src, settings);

        public Java.Lang.Object FromJson(string json, Java.Lang.Class classOfT)
        {
            return (Java.Lang.Object)JsonConvert.DeserializeObject(json, typeof(Gson).Assembly.GetType(classOfT.Name), settings);
        }
    }
}
