// Test helper: a local file server for product images (on a free port), serving one folder.
using System.IO;

namespace KPos.Tests.Ai.Engines
{
    public static class ImageServer
    {
        public static LoopbackHttp Start(string dir) =>
            new LoopbackHttp(0, (method, path, body) =>
            {
                var file = Path.Combine(dir, Path.GetFileName(path));
                return File.Exists(file) ? (200, "application/octet-stream", File.ReadAllBytes(file)) : (404, "text/plain", new byte[0]);
            });
    }
}
