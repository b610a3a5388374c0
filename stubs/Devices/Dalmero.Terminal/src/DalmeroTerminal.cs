// Stand-in for the Dalmero iSMP payment terminal on the shop's network: it connects over TCP to the port the
// point of sale listens on (the Dalmero plugin's ListenPort setting) and answers its messages: purchase (0100),
// refund (0200), reversal (0400) of a transaction it made, confirmation (0800/700) and the last receipt
// (0800/203). Until something listens, and after the link drops, it tries again quietly. The terminal takes
// whole amounts only; a purchase or refund is approved, except an amount ending in 123, which the issuer
// declines. Each answer carries the receipt: the merchant's print, then "[X][X]" and the customer's, and goes out in
// segments (SegmentSize bytes) as over the network.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Dalmero.Terminal
{
    public class DalmeroTerminal : IDisposable
    {
        // The plugin's ListenPort setting unless changed.
        public const int DefaultPort = 9599;

        readonly CancellationTokenSource stop = new CancellationTokenSource();
        readonly Dictionary<string, string> currencies = new Dictionary<string, string>();
        int number = 41;
        string lastReceipt = "";

        // The messages received, as they came.
        public List<string> Requests { get; } = new List<string>();

        public bool Connected { get; private set; }

        // An answer goes out in segments of this many bytes, a moment apart, as over the shop's network.
        public int SegmentSize { get; set; } = 1460;

        public DalmeroTerminal Connect(int port)
        {
            _ = Task.Run(() => Run(port));
            return this;
        }

        public void Dispose()
        {
            stop.Cancel();
        }

        async Task Run(int port)
        {
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    using var client = new TcpClient();
                    await client.ConnectAsync(IPAddress.Loopback, port, stop.Token);
                    Connected = true;
                    var stream = client.GetStream();
                    var buffer = new byte[16384];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, stop.Token)) > 0)
                    {
                        string request = Encoding.Latin1.GetString(buffer, 0, read);
                        lock (Requests)
                        {
                            Requests.Add(request);
                        }
                        var fields = request.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('=', 2)).ToDictionary(f => f[0], f => f.Length > 1 ? f[1] : "");
                        byte[] answer = Encoding.Latin1.GetBytes(Answer(fields));
                        for (int sent = 0; sent < answer.Length; sent += SegmentSize)
                        {
                            if (sent > 0)
                            {
                                await Task.Delay(20, stop.Token);
                            }
                            await stream.WriteAsync(answer.AsMemory(sent, Math.Min(SegmentSize, answer.Length - sent)), stop.Token);
                        }
                    }
                }
                catch (Exception)
                {
                    // Nothing listens yet, or the link dropped.
                }
                Connected = false;
                await Task.Delay(200);
            }
        }

        protected virtual string Answer(Dictionary<string, string> request)
        {
            switch (request["MsgType"])
            {
                case "0100":
                case "0200":
                    long amount = long.Parse(request["TransAmount"]);
                    string id = (++number).ToString("0000");
                    currencies[id] = request["TransCurrency"];
                    bool sale = request["MsgType"] == "0100";
                    return Reply(sale ? "0110" : "0210", amount / 100 % 1000 != 123, id, amount, request["TransCurrency"], sale ? "SALA" : "ENDURGREIÐSLA");
                case "0400":
                    bool known = currencies.TryGetValue(request["MsgID"], out string currency);
                    return Reply("0410", known, request["MsgID"], long.Parse(request["TransAmount"]), currency, "ÓGILDING");
                default:
                    return request["MsgCode"] == "700" ? "MsgType=0810&MsgCode=700&Approved=1&" : $"MsgType=0810&MsgCode={request["MsgCode"]}&Receipt={lastReceipt}&";
            }
        }

        string Reply(string type, bool approved, string id, long amount, string currency, string title)
        {
            string text = approved ? "Samþykkt" : "Hafnað";
            string print = string.Join("\n", title, $"FÆRSLA: {id} HEIMILD: {(approved ? "123456" : "000000")}", "************1234",
                FormattableString.Invariant($"{amount / 100m:0.00} {(currency == "352" ? "ISK" : currency == "978" ? "EUR" : currency)}"), text);
            lastReceipt = print + "\nSöluaðili[X][X]" + print + "\nViðskiptavinur";
            return $"MsgType={type}&Approved={(approved ? 1 : 0)}&MsgID={id}&TransAmount={amount}&TransCurrency={currency}&CardNumber=************1234&ResponseText={text}&Receipt={lastReceipt}&";
        }
    }
}
