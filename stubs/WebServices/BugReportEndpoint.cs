// Stand-in for the bug-report endpoint: stores each posted form (screenshot, log, save, email, description) in a
// folder of its own under the folder it is given.
using System;
using System.IO;
using System.Text;

namespace WebServices
{
    public class BugReportEndpoint
    {
        private readonly string folder;

        public BugReportEndpoint(string folder)
        {
            this.folder = folder;
        }

        public HttpResponse Handle(HttpRequest request)
        {
            request.Headers.TryGetValue("Content-Type", out var contentType);
            int b = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.Ordinal);
            if (request.Method != "POST" || b < 0)
            {
                return HttpResponse.Text("A multipart form is expected.", 400);
            }
            var boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim('"'));
            var report = Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fffffff"));
            Directory.CreateDirectory(report);
            var body = request.Body;
            int start = IndexOf(body, boundary, 0);
            while (start >= 0)
            {
                int partStart = start + boundary.Length + 2;
                int next = IndexOf(body, boundary, partStart);
                if (next < 0)
                {
                    break;
                }
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), partStart);
                var headers = Encoding.UTF8.GetString(body, partStart, headerEnd - partStart);
                var content = new byte[next - 2 - (headerEnd + 4)];
                Array.Copy(body, headerEnd + 4, content, 0, content.Length);
                var name = Value(headers, "filename=") ?? Value(headers, "name=") + ".txt";
                File.WriteAllBytes(Path.Combine(report, Path.GetFileName(name)), content);
                start = next;
            }
            return HttpResponse.Text("OK");
        }

        private static string Value(string headers, string key)
        {
            int i = headers.IndexOf(key, StringComparison.Ordinal);
            if (i < 0 || (key == "name=" && i > 0 && headers[i - 1] != ' ' && headers[i - 1] != ';'))
            {
                return key == "name=" && i >= 0 ? Value(headers.Substring(i + key.Length), key) : null;
            }
            var rest = headers.Substring(i + key.Length).TrimStart('"');
            int end = rest.IndexOfAny(new[] { '"', ';', '\r', '\n' });
            return end < 0 ? rest : rest.Substring(0, end);
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
