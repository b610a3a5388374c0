using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using MelriVik.Omni.Domain.DataModel.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Plugin.Settings;

namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Base
{
    /// <summary>
    /// Sends each operation to the back-office server as a JSON POST to ServerUrl/operation, the
    /// body being { parameterName: value, ... }. ServerUrl is a setting in the default shared
    /// preferences.
    /// </summary>
    public abstract class BaseRepository
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

        /// <summary>
        /// Seconds to wait for the answer before the server counts as unreachable.
        /// </summary>
        protected int timeoutSeconds = 60;

        /// <summary>
        /// No answer raises LSOmniException with Service_Unreachable; an error answer raises it with
        /// the server's status code and message.
        /// </summary>
        protected T PostData<T>(object body, string operation)
        {
            string serverUrl = CrossSettings.Current.GetValueOrDefault("ServerUrl", string.Empty);
            string text;
            HttpResponseMessage response;
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, serverUrl.TrimEnd('/') + "/" + operation)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(body, settings), Encoding.UTF8, "application/json")
                };
                using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)))
                {
                    response = client.Send(request, cancel.Token);
                    text = new StreamReader(response.Content.ReadAsStream(cancel.Token)).ReadToEnd();
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException || ex is UriFormatException || ex is InvalidOperationException)
            {
                throw new LSOmniException(StatusCode.Service_Unreachable, "Server " + serverUrl + " is not answering: " + ex.Message);
            }

            if (!response.IsSuccessStatusCode)
            {
                var error = text.StartsWith("{") ? JObject.Parse(text) : new JObject { ["Message"] = text };
                // A status the client does not know is shown to the user as the server's message.
                var statusCode = Enum.TryParse((string)error["StatusCode"], out StatusCode code) ? code : StatusCode.ErrorMessageToUser;
                throw new LSOmniException(statusCode, (string)error["Message"] ?? response.ReasonPhrase);
            }
            return JsonConvert.DeserializeObject<T>(text, settings);
        }
    }
}
