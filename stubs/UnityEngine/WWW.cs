// Stand-in for Unity's WWW: http(s) through HttpClient (proxy from $http_proxy at request time), file:// or a plain path read from disk; done at construction.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly byte[] data;

        public string url { get; }
        public bool isDone => true;
        public float progress => 1f;
        public string error { get; }
        public byte[] bytes => data ?? new byte[0];
        public string text
        {
            get
            {
                if (data == null) return "";
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    data = Fetch(url, out string err);
                    error = err;
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                }
            }
            catch (Exception ex) { data = null; error = ex.Message; }
        }

        static byte[] Fetch(string url, out string err)
        {
            err = null;
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy)) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
            else handler.UseProxy = false;
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(5) };
            try
            {
                using var response = client.GetAsync(url).GetAwaiter().GetResult();
                byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
                return body;
            }
            catch (Exception ex)
            {
                err = ex is TaskCanceledException ? "Request timeout" : ex.Message;
                return null;
            }
        }

        public void Dispose() { }
    }
}
