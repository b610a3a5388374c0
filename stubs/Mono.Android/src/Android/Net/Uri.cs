// Stand-in for Android.Net.Uri of Mono.Android: a link split as Android splits it
// (scheme:[//authority]path[?query][#fragment]); query values are percent-encoded by the Builder.
using Android.OS;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
            int colon = text.IndexOf(':');
            Scheme = colon > 0 ? text.Substring(0, colon) : null;
            string rest = text.Substring(colon + 1);
            int hash = rest.IndexOf('#');
            rest = hash < 0 ? rest : rest.Substring(0, hash);
            int question = rest.IndexOf('?');
            if (question >= 0)
            {
                EncodedQuery = rest.Substring(question + 1);
                rest = rest.Substring(0, question);
            }
            if (rest.StartsWith("//"))
            {
                int slash = rest.IndexOf('/', 2);
                Authority = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
                rest = slash < 0 ? "" : rest.Substring(slash);
            }
            Path = System.Uri.UnescapeDataString(rest);
        }

        public string Scheme { get; }

        public string Authority { get; }

        public string Path { get; }

        public string EncodedQuery { get; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment != null ? "#" + fragment : ""));

        public string GetQueryParameter(string key)
        {
            foreach (string pair in (EncodedQuery ?? "").Split('&'))
            {
                string[] parts = pair.Split('=', 2);
                if (System.Uri.UnescapeDataString(parts[0]) == key)
                {
                    // A '+' stays a plus here, whereas Android's GetQueryParameter reads it as a
                    // space.
                    return parts.Length > 1 ? System.Uri.UnescapeDataString(parts[1]) : "";
                }
            }
            return null;
        }

        public override string ToString() => text;

        public sealed class Builder : Java.Lang.Object
        {
            string scheme;
            string authority;
            string query;

            public Builder Scheme(string scheme)
            {
                this.scheme = scheme;
                return this;
            }

            public Builder Authority(string authority)
            {
                this.authority = authority;
                return this;
            }

            public Builder AppendQueryParameter(string key, string value)
            {
                // EscapeDataString also escapes ! ' ( ) *, which Android's encoding leaves as they
                // are.
                query = (query == null ? "" : query + "&") + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value ?? "");
                return this;
            }

            public Uri Build() => new Uri(scheme + ":" + (authority != null ? "//" + authority : "") + (query != null ? "?" + query : ""));

            public override string ToString() => Build().ToString();
        }
    }
}
