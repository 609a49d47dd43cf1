// Stand-in for Unity's WWW: http(s) through HttpClient (proxy from $http_proxy at request time), file:// or a plain path read from disk; done at construction; error names a failed request or read.
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly byte[] data;

        public bool isDone => true;
        public string error { get; } // null when the request or read succeeded
        public string text => data == null ? "" : TextAsset.Decode(data);

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    data = Fetch(url);
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                }
            }
            catch (Exception ex) { data = null; error = ex.Message; } // a failed request or read leaves the text empty
        }

        static byte[] Fetch(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy)) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
            else handler.UseProxy = false;
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(5) };
            using var response = client.GetAsync(url).GetAwaiter().GetResult();
            return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
        }

        public void Dispose() { } // holds no native resources here
    }
}
