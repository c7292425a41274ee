using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// A small HTTP server on 127.0.0.1 that answers each request with the body its function gives
/// (404 for null) and keeps the requests' path and query, cookie and authorization.
/// </summary>
internal sealed class FakeServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();

    public FakeServer(Func<HttpListenerRequest, string> answer)
    {
        // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Dispose closes the listener, which makes GetContextAsync throw; returning
                    // ends the loop.
                    return;
                }
                var request = context.Request;
                // The loop runs on a pool thread, so additions to Requests take a lock.
                lock (Requests)
                {
                    Requests.Add(request.Url.PathAndQuery + " | " + request.Headers["Cookie"] + " | " + request.Headers["Authorization"]);
                }
                var body = answer(request);
                // The status is set before the body is written, because HttpListener sends the
                // headers with the first write.
                context.Response.StatusCode = body == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
    }

    public string Address { get; }

    public List<string> Requests { get; } = new List<string>();

    public void Dispose()
    {
        listener.Close();
    }
}
