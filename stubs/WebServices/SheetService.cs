// Stand-in for the sheet web service the data connector reads: each sheet is a JSON file of rows in a folder.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace WebServices
{
    public class SheetService
    {
        private readonly string folder;
        private readonly string password;

        public SheetService(string folder, string password)
        {
            this.folder = folder;
            this.password = password ?? "";
        }

        public HttpResponse Handle(HttpRequest request)
        {
            var query = request.Query;
            query.TryGetValue("pass", out var pass);
            if (pass != password)
            {
                return HttpResponse.Text("\"Incorrect Password.\"");
            }
            query.TryGetValue("sheet", out var sheet);
            var file = Path.Combine(folder, Path.GetFileName(sheet ?? "") + ".json");
            query.TryGetValue("action", out var action);
            if (action == "GetData")
            {
                return File.Exists(file) ? HttpResponse.Text(File.ReadAllText(file)) : HttpResponse.Text("No sheet named " + sheet, 404);
            }
            if (action == "SetData")
            {
                lock (this)
                {
                    return SetData(file, query);
                }
            }
            return HttpResponse.Text("Unknown action", 400);
        }

        private static HttpResponse SetData(string file, System.Collections.Generic.Dictionary<string, string> query)
        {
            var rows = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new JsonArray();
            JsonObject row = null;
            foreach (var r in rows)
            {
                if (r is JsonObject o && (string)o["key"] == query["val1"])
                {
                    row = o;
                }
            }
            if (row == null)
            {
                row = new JsonObject { ["key"] = query["val1"] };
                rows.Add(row);
            }
            row["value"] = query["val2"];
            File.WriteAllText(file, rows.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            return HttpResponse.Text("\"Data Saved.\"");
        }
    }
}
