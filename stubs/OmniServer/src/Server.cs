// Stand-in for the back-office server that 012 (BaseRepository.PostData) and 015 (ReplicationRepository)
// call: every operation is a JSON POST to /<operation>, answered from data.json. Binds to loopback only.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OmniServer
{
    /// <summary>
    /// Starts the server: dotnet run --project stubs/OmniServer -- --urls http://127.0.0.1:PORT
    /// </summary>
    public class Server : IDisposable
    {
        private WebApplication app;

        public OmniData Data { get; private set; }

        public string Url { get; private set; }

        public static void Main(string[] args)
        {
            using var server = Start(args);
            Console.WriteLine("OmniServer listening on " + server.Url);
            server.app.WaitForShutdown();
        }

        /// <summary>
        /// Starts on the --urls address (127.0.0.1:5080 when none is given; port 0 takes a free
        /// port) with the data of data.json beside the program. An address off loopback is refused.
        /// </summary>
        public static Server Start(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            string urls = builder.Configuration["urls"] ?? "http://127.0.0.1:5080";
            if (urls.Split(';').Any(x => !Uri.TryCreate(x, UriKind.Absolute, out var uri) || !uri.IsLoopback))
            {
                throw new InvalidOperationException("OmniServer binds to a loopback address only: " + urls);
            }
            builder.WebHost.UseUrls(urls);

            var server = new Server { app = builder.Build() };
            server.Data = new OmniData(Path.Combine(AppContext.BaseDirectory, "data.json"));
            var operations = new Operations(server.Data);
            server.app.MapPost("/{operation}", (string operation, HttpRequest request) => Answer(operations, operation, request));
            server.app.Start();
            server.Url = server.app.Urls.First();
            return server;
        }

        private static async Task<IResult> Answer(Operations operations, string operation, HttpRequest request)
        {
            string text = await new StreamReader(request.Body).ReadToEndAsync();
            var body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            try
            {
                return Results.Content(JsonConvert.SerializeObject(operations.Run(operation, body)), "application/json");
            }
            catch (ServerException ex)
            {
                // The error travels as { StatusCode, Message }; PostData raises it as the client's exception.
                var error = new JObject { ["StatusCode"] = ex.StatusCode, ["Message"] = ex.Message };
                return Results.Content(error.ToString(), "application/json", null, ex.StatusCode == "UnknownOperation" ? 404 : 500);
            }
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }
    }

    /// <summary>
    /// An error answered to the client, named by the client's StatusCode member.
    /// </summary>
    public class ServerException : Exception
    {
        public string StatusCode { get; }

        public ServerException(string statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
