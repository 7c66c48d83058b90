// Stand-in for the engine's WWW and WWWForm: real HTTP through HttpClient, through the proxy that
// http_proxy names; file:/// URLs read the file. A server's certificate is trusted as the system
// trusts it, or where SSL_CERT_FILE names a PEM file, when it is one of the certificates there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public sealed class WWW : IDisposable
    {
        // A client a request, so that http_proxy and SSL_CERT_FILE are read as they are at the time
        // of the request.
        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy"), roots = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new System.Net.WebProxy(proxy);
            if (!string.IsNullOrEmpty(roots))
                handler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                {
                    if (errors != SslPolicyErrors.RemoteCertificateChainErrors) return errors == SslPolicyErrors.None;
                    chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                    chain.ChainPolicy.CustomTrustStore.ImportFromPemFile(roots);
                    return chain.Build(certificate);
                };
            return new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
        }
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(url, form);
            Engine.requests.Add(this);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://")) { data = await File.ReadAllBytesAsync(new Uri(url).LocalPath); return; }
                using HttpClient client = Client();
                using HttpResponseMessage response = form == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
        }

        /// <summary>The frame waits for the answer, as though the network were instant.</summary>
        internal void WaitDone() { try { task.Wait(TimeSpan.FromSeconds(25)); } catch (AggregateException) { } }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
        public void Dispose() { }
    }
}
