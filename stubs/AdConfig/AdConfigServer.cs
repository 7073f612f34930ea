// Stand-in for the ad service's config, not the service: a small HTTP server on 127.0.0.1 that
// answers each request with the config JSON, in the EEA or not as it was started. Requests reach
// it through the proxy setting.  dotnet run --project stubs/AdConfig -- PORT true|false
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class AdConfigServer
{
    readonly TcpListener listener;

    public AdConfigServer(int port, bool inEea)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        string body = "{\"is_request_in_eea_or_unknown\":" + (inEea ? "true" : "false") + "}";
        Task.Run(() => Serve(body));
    }

    public int Port { get; }

    public void Stop()
    {
        listener.Stop();
    }

    void Serve(string body)
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream);
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length
                    + "\r\nConnection: close\r\n\r\n" + body));
            }
        }
    }

    public static void Main(string[] args)
    {
        AdConfigServer server = new AdConfigServer(int.Parse(args[0]), bool.Parse(args[1]));
        Console.WriteLine("Ad config stand-in on 127.0.0.1:" + server.Port + ", in the EEA: " + args[1]);
        Thread.Sleep(Timeout.Infinite);
    }
}
