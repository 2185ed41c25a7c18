// Stand-in for the web servers the game talks to: a minimal HTTP/1.1 server on 127.0.0.1 that takes both plain
// requests and proxy-style ones (absolute URLs), so the game's fixed host names reach it through HTTP_PROXY.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebServices
{
    public class HttpRequest
    {
        public string Method;
        public Uri Url;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];

        public Dictionary<string, string> Query
        {
            get
            {
                var result = new Dictionary<string, string>();
                foreach (var part in Url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int i = part.IndexOf('=');
                    var key = Uri.UnescapeDataString(i < 0 ? part : part.Substring(0, i));
                    result[key] = i < 0 ? "" : Uri.UnescapeDataString(part.Substring(i + 1).Replace('+', ' '));
                }
                return result;
            }
        }
    }

    public class HttpResponse
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];

        public static HttpResponse Text(string text, int status = 200)
        {
            return new HttpResponse { Status = status, Body = Encoding.UTF8.GetBytes(text) };
        }
    }

    public sealed class LocalHttpServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Func<HttpRequest, HttpResponse> handler;
        private readonly CancellationTokenSource stop = new CancellationTokenSource();

        public LocalHttpServer(int port, Func<HttpRequest, HttpResponse> handler)
        {
            this.handler = handler;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public int Port { get; }

        private async Task AcceptLoop()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(stop.Token);
                }
                catch (Exception)
                {
                    return;
                }
                // A connection is kept open between requests, so each gets its own thread rather than holding a pooled one.
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    // Requests are answered one after another on the same connection until the
                    // client closes it or a read fails. A Connection: close header is not looked
                    // at here, whereas an HTTP/1.1 server closes after answering such a request.
                    while (true)
                    {
                        var request = Read(stream);
                        if (request == null)
                        {
                            return;
                        }
                        HttpResponse response;
                        try
                        {
                            response = handler(request);
                        }
                        catch (Exception ex)
                        {
                            response = HttpResponse.Text(ex.Message, 500);
                        }
                        // Every status but 200 gets the reason phrase Error here, where HTTP
                        // servers send the status's own phrase, such as Not Found for 404.
                        var head = "HTTP/1.1 " + response.Status + " " + (response.Status == 200 ? "OK" : "Error") + "\r\nContent-Type: " + response.ContentType
                            + "\r\nContent-Length: " + response.Body.Length + "\r\n\r\n";
                        var headBytes = Encoding.ASCII.GetBytes(head);
                        stream.Write(headBytes, 0, headBytes.Length);
                        stream.Write(response.Body, 0, response.Body.Length);
                        stream.Flush();
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == '\n')
                {
                    return line.ToString().TrimEnd('\r');
                }
                line.Append((char)b);
            }
            return line.Length > 0 ? line.ToString() : null;
        }

        private static HttpRequest Read(Stream stream)
        {
            var first = ReadLine(stream);
            if (string.IsNullOrEmpty(first))
            {
                return null;
            }
            var parts = first.Split(' ');
            var request = new HttpRequest { Method = parts[0] };
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int i = line.IndexOf(':');
                if (i > 0)
                {
                    request.Headers[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            var target = parts[1];
            request.Headers.TryGetValue("Host", out var host);
            request.Url = target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? new Uri(target) : new Uri("http://" + (host ?? "127.0.0.1") + target);
            var body = new MemoryStream();
            // When a request has both headers, the body is read by Content-Length, while HTTP/1.1
            // gives Transfer-Encoding precedence.
            if (request.Headers.TryGetValue("Content-Length", out var length))
            {
                Copy(stream, body, int.Parse(length));
            }
            else if (request.Headers.TryGetValue("Transfer-Encoding", out var encoding) && encoding.Contains("chunked"))
            {
                int size;
                while ((size = Convert.ToInt32(ReadLine(stream).Split(';')[0], 16)) > 0)
                {
                    Copy(stream, body, size);
                    ReadLine(stream);
                }
                // Only one line is read after the last chunk, so trailer fields, which HTTP/1.1
                // allows there, are not taken in.
                ReadLine(stream);
            }
            request.Body = body.ToArray();
            return request;
        }

        private static void Copy(Stream from, Stream to, int count)
        {
            var buffer = new byte[8192];
            while (count > 0)
            {
                int n = from.Read(buffer, 0, Math.Min(buffer.Length, count));
                if (n <= 0)
                {
                    throw new IOException("The request ended early.");
                }
                to.Write(buffer, 0, n);
                count -= n;
            }
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Stop();
        }
    }
}
