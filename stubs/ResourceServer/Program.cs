// Stand-in for the game's asset server (the host GameContext.baseAssetURL names does not exist here):
// a static file server on 127.0.0.1 that serves a folder at that URL's path. The game reaches it
// through the standard http_proxy setting, so requests come in proxy form ("GET http://host/path").
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class ResourceServer
{
    public static int Main(string[] args)
    {
        int port = 8765;
        string root = Path.Combine(AppContext.BaseDirectory, "sample");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--root") root = args[i + 1];
        }
        var listener = Start(root, port);
        Console.WriteLine("serving " + Path.GetFullPath(root) + " at " + GameContext.baseAssetURL);
        Console.WriteLine("http_proxy=http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Delay(-1).Wait();
        return 0;
    }

    /// <summary>Starts serving root on 127.0.0.1:port (0: any free port) and returns the listener.</summary>
    public static TcpListener Start(string root, int port)
    {
        string prefix = new Uri(GameContext.baseAssetURL).AbsolutePath;
        string fullRoot = Path.GetFullPath(root) + Path.DirectorySeparatorChar;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client, prefix, fullRoot));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client, string prefix, string fullRoot)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string target = requestLine.Split(' ')[1];
            // Proxy form ("http://host/path", through http_proxy) or origin form ("/path", asked directly).
            string path = Uri.UnescapeDataString(target.StartsWith("/") ? target.Split('?')[0] : new Uri(target).AbsolutePath);
            byte[] body = null;
            if (path.StartsWith(prefix))
            {
                string file = Path.GetFullPath(Path.Combine(fullRoot, path.Substring(prefix.Length)));
                if (file.StartsWith(fullRoot) && File.Exists(file)) body = File.ReadAllBytes(file);
            }
            Console.WriteLine((body != null ? "200 " : "404 ") + target);
            string head = body != null
                ? "HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"
                : "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            if (body != null) stream.Write(body);
        }
    }
}
