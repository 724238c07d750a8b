// Stand-in for the game's telemetry server (script_apiHandler posts to it): a small HTTP server on a loopback
// port for the three routes the game uses. /open_game_session answers a new session id; /submit_purchases and
// /close_game_session keep the payloads they get and print them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PowerlessHeroes.Telemetry
{
    public sealed class TelemetryServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly List<(string route, string payload)> received = new List<(string, string)>();
        int lastSessionId;

        /// <summary>Starts listening on a free loopback port.</summary>
        public TelemetryServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public string Address { get; }

        /// <summary>What the game posted so far, in order: (route, payload).</summary>
        public IReadOnlyList<(string route, string payload)> Received { get { lock (received) return received.ToArray(); } }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            string route = context.Request.Url.AbsolutePath;
            string payload = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string answer;
            switch (route)
            {
                case "/open_game_session":
                    answer = Interlocked.Increment(ref lastSessionId).ToString();
                    break;
                case "/submit_purchases":
                case "/close_game_session":
                    answer = "ok";
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
            }
            lock (received) received.Add((route, payload));
            Console.WriteLine($"[telemetry] {route}: {payload}");
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();
    }
}
