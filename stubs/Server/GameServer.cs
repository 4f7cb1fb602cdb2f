// Stand-in for the game's web server: an HTTP server on 127.0.0.1 that answers GET with the stored file of the same path under Server/www beside the program (404 if none) and keeps each POST in Posted; Start sets GAME_SERVER to its address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStub
{
    public static class GameServer
    {
        public sealed class Post
        {
            public string Path;
            public string Body;
        }

        /// <summary>Every POST received, in order (lock it to read while requests may still come).</summary>
        public static readonly List<Post> Posted = new List<Post>();

        static readonly object gate = new object();
        static string address;

        static string Root { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Server", "www"); } }

        /// <summary>Starts the server once per process, sets GAME_SERVER to its base address and returns it (e.g. "http://127.0.0.1:PORT").</summary>
        public static string Start()
        {
            lock (gate)
            {
                if (address == null)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    var listener = new HttpListener();
                    listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    listener.Start();
                    address = "http://127.0.0.1:" + port;
                    new Thread(() => Serve(listener)) { IsBackground = true }.Start();
                }
                Environment.SetEnvironmentVariable("GAME_SERVER", address);
                return address;
            }
        }

        static void Serve(HttpListener listener)
        {
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        static void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            byte[] body;
            if (request.HttpMethod == "POST")
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    lock (Posted) Posted.Add(new Post { Path = path, Body = reader.ReadToEnd() });
                }
                body = Encoding.UTF8.GetBytes("OK");
            }
            else
            {
                var file = System.IO.Path.Combine(Root, path.TrimStart('/'));
                if (File.Exists(file)) body = File.ReadAllBytes(file);
                else
                {
                    response.StatusCode = 404;
                    body = Encoding.UTF8.GetBytes("Not Found");
                }
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
