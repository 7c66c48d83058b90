// Stand-in for the product catalogue's web service, on 127.0.0.1. It answers at the paths of the
// URLs in Katalog_GlobalDefines, in origin form or in the absolute form a proxy gets, from its data
// folder: createXML.php (POST Lang, Store) gives the hash of v.2.1/products<Lang><Store>.txt;
// v.2.1/... and Images/... are files; getLink.php (POST KeyName, Store) gives the buy link listed
// in links.txt, or "none". An https URL arrives through the proxy as a tunnel (CONNECT host:port),
// served over TLS with a certificate for that host that the stand-in makes itself and appends to
// CertificateFile: the file that SSL_CERT_FILE names for the player.
// dotnet run --project stubs/CatalogServer -- PORT
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

public static class CatalogServer
{
    public static string DataFolder => Path.Combine(AppContext.BaseDirectory, "data");
    public static string CertificateFile => Path.Combine(Path.GetTempPath(), "catalog-stand-in-" + Environment.ProcessId + ".pem");
    static readonly ConcurrentDictionary<string, X509Certificate2> certificates = new ConcurrentDictionary<string, X509Certificate2>();

    public static void Main(string[] args)
    {
        TcpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("catalogue on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", certificates in " + CertificateFile);
        Task.Delay(-1).Wait();
    }

    /// <summary>Listens on 127.0.0.1:port (0: a free port) until the listener is stopped.</summary>
    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        File.WriteAllText(CertificateFile, string.Concat(certificates.Values.Select(c => c.ExportCertificatePem() + "\n")));
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            Stream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            if (request[0] == "CONNECT" && request.Length > 1)
            {
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                var tls = new SslStream(stream);
                tls.AuthenticateAsServer(certificates.GetOrAdd(request[1].Split(':')[0], Certificate));
                reader = new StreamReader(stream = tls, Encoding.ASCII);
                request = (reader.ReadLine() ?? "").Split(' ');
            }
            int length = 0;
            for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
            var body = new char[length];
            for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
            (int status, byte[] content) = request.Length < 2 ? (400, new byte[0]) : Answer(request[1], Form(new string(body)));
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Not Found")}\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(content);
        }
    }

    /// <summary>A self-signed certificate for host, added to CertificateFile.</summary>
    static X509Certificate2 Certificate(string host)
    {
        var request = new CertificateRequest("CN=" + host, RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        lock (certificates) File.AppendAllText(CertificateFile, certificate.ExportCertificatePem() + "\n");
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
    }

    static Dictionary<string, string> Form(string body) =>
        body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");

    static (int, byte[]) Answer(string target, Dictionary<string, string> form)
    {
        string path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : target.Split('?')[0];
        const string root = "/pageDbMobile/";
        if (!path.StartsWith(root)) return (404, new byte[0]);
        string name = Uri.UnescapeDataString(path.Substring(root.Length));
        string Field(string key) => form.TryGetValue(key, out string v) ? v : "";

        if (name == "createXML.php")
            name = "v.2.1/products" + Field("Lang") + Field("Store") + ".txt";
        if (name == "getLink.php")
        {
            string link = File.ReadAllLines(Path.Combine(DataFolder, "links.txt")).Select(l => l.Split(' ', 3))
                .Where(l => l.Length == 3 && l[0] == Field("KeyName") && l[1] == Field("Store")).Select(l => l[2]).FirstOrDefault();
            return (200, Encoding.UTF8.GetBytes(link ?? "none"));
        }
        string file = Path.GetFullPath(Path.Combine(DataFolder, name));
        if (!file.StartsWith(Path.GetFullPath(DataFolder) + Path.DirectorySeparatorChar) || !File.Exists(file)) return (404, new byte[0]);
        byte[] data = File.ReadAllBytes(file);
        return path.EndsWith("createXML.php") ? (200, Encoding.ASCII.GetBytes(Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant())) : (200, data);
    }
}
