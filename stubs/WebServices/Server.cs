// Stand-in for the game's three web servers in one small program on 127.0.0.1: the sheet service (reached through
// the connector's URL setting), the asset server and the bug-report endpoint (reached by their fixed host names
// through HTTP_PROXY pointed at this program). A service whose folder isn't given answers 404.
using System;
using System.Collections.Generic;
using System.Threading;

namespace WebServices
{
    public sealed class Server : IDisposable
    {
        private readonly LocalHttpServer http;
        private readonly SheetService sheets;
        private readonly AssetServer assets;
        private readonly BugReportEndpoint reports;

        public Server(int port, string sheetsFolder, string password, string assetsFolder, string reportsFolder)
        {
            sheets = sheetsFolder == null ? null : new SheetService(sheetsFolder, password);
            assets = assetsFolder == null ? null : new AssetServer(assetsFolder);
            reports = reportsFolder == null ? null : new BugReportEndpoint(reportsFolder);
            http = new LocalHttpServer(port, Handle);
        }

        public int Port { get { return http.Port; } }

        private HttpResponse Handle(HttpRequest request)
        {
            var path = request.Url.AbsolutePath;
            if (path.EndsWith("/assets.php", StringComparison.Ordinal) && assets != null)
            {
                return assets.Handle(request);
            }
            if (path.EndsWith("/bugreport.php", StringComparison.Ordinal) && reports != null)
            {
                return reports.Handle(request);
            }
            if (request.Query.ContainsKey("action") && sheets != null)
            {
                return sheets.Handle(request);
            }
            return HttpResponse.Text("Not found", 404);
        }

        public void Dispose()
        {
            http.Dispose();
        }

        /// <summary>
        /// dotnet run --project stubs/WebServices -- --port 8765 --sheets DIR --password PASS --assets DIR --reports DIR
        /// </summary>
        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-')] = args[i + 1];
            }
            options.TryGetValue("sheets", out var sheetsFolder);
            options.TryGetValue("password", out var password);
            options.TryGetValue("assets", out var assetsFolder);
            options.TryGetValue("reports", out var reportsFolder);
            int port = options.TryGetValue("port", out var p) ? int.Parse(p) : 8765;
            using (var server = new Server(port, sheetsFolder, password, assetsFolder, reportsFolder))
            {
                Console.WriteLine("Listening on http://127.0.0.1:" + server.Port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
