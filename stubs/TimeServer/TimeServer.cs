// Stand-in for the online time service (http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1) that
// ViewCommonElement.GetTime asks through WWW: an HTTP server on 127.0.0.1 that the WWW stand-in
// reaches as its proxy (env var http_proxy). Every request, whatever its URI, gets "0=" and the
// current milliseconds since 1970, the reply GetTime parses.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class TimeServer : IDisposable
{
    readonly TcpListener listener;
    public int Port;

    TimeServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
    }

    /// <summary>Starts serving on 127.0.0.1:port (0 picks a free port).</summary>
    public static TimeServer Start(int port = 0) { return new TimeServer(port); }

    async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; } // stopped
            _ = Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                // Reads the request line and headers up to the blank line; the body (if any) is ignored.
                var request = new StringBuilder();
                var buffer = new byte[4096];
                while (!request.ToString().Contains("\r\n\r\n"))
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) break;
                    request.Append(Encoding.ASCII.GetString(buffer, 0, n));
                }
                byte[] body = Encoding.ASCII.GetBytes("0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                string head = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
            catch (Exception) { } // the client went away
        }
    }

    public void Dispose() { listener.Stop(); }

    static void Main(string[] args)
    {
        var server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine(server.Port);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
