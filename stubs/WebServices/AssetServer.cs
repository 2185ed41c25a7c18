// Stand-in for the asset server the game downloads new images from: answers an image path with the file's bytes
// from a folder, or with a blank 8x8 image, the server's "not found".
using System;
using System.IO;

namespace WebServices
{
    public class AssetServer
    {
        private readonly string folder;

        public AssetServer(string folder)
        {
            this.folder = folder;
        }

        public HttpResponse Handle(HttpRequest request)
        {
            request.Query.TryGetValue("path", out var path);
            var file = Path.GetFullPath(Path.Combine(folder, path ?? ""));
            bool found = file.StartsWith(Path.GetFullPath(folder), StringComparison.Ordinal) && File.Exists(file);
            return new HttpResponse { ContentType = "image/png", Body = found ? File.ReadAllBytes(file) : new UnityEngine.Texture2D(8, 8).EncodeToPNG() };
        }
    }
}
