// Plain stand-in for an Isilon cluster's REST API (a device, not rebuilt). It serves, on the loopback
// address and port it is given, what the monitoring client reads: the token call, the cluster config
// with its nodes, and for any other /platform/<v>/... path a small JSON document made from the request,
// while <v> is at most the API version it is started with (else 404). Every request needs its user and
// password (HTTP Basic), else 401.
//   usage: IsilonClusterStandIn.exe <address> <port> <user> <password> <apiVersion> <nodes>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace IsilonClusterStandIn
{
    public class ClusterStandIn : IDisposable
    {
        public const string ClusterName = "isilon-standin";
        public const string ClusterGuid = "000e1e5fa1b2c3d4e5f60718293a4b5c6d7e";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _authorization;
        private readonly int _apiVersion;
        private readonly int _nodes;

        /// <summary>Path and query of every request, in order.</summary>
        public readonly List<string> Requests = new List<string>();

        public ClusterStandIn(string address, int port, string user, string password, int apiVersion, int nodes)
        {
            _authorization = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + password));
            _apiVersion = apiVersion;
            _nodes = nodes;
            _listener.Prefixes.Add("http://" + address + ":" + port + "/");
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public static void Main(string[] args)
        {
            new ClusterStandIn(args[0], int.Parse(args[1]), args[2], args[3], int.Parse(args[4]), int.Parse(args[5]));
            Console.WriteLine("Isilon cluster stand-in on {0}:{1}, API version {2}, {3} nodes", args[0], args[1], args[4], args[5]);
            Thread.Sleep(Timeout.Infinite);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            var url = context.Request.Url;
            lock (Requests) Requests.Add(url.PathAndQuery);
            Console.WriteLine("{0} {1}", context.Request.HttpMethod, url.PathAndQuery);

            var response = context.Response;
            var body = "";
            var segments = url.AbsolutePath.Trim('/').Split('/');
            int version;
            if (context.Request.Headers["Authorization"] != _authorization)
                response.StatusCode = 401;
            else if (url.AbsolutePath == "/platform/1/auth/id")
            {
                // the client reads the token from the second response header
                response.Headers.Add("Cache-Control", "no-cache");
                response.Headers.Add("x-isilon-session", Guid.NewGuid().ToString("N"));
                body = new JObject { ["name"] = "admin", ["on_disk_user_identity"] = new JObject { ["id"] = "UID:0" } }.ToString();
            }
            else if (segments.Length < 3 || segments[0] != "platform" || !int.TryParse(segments[1], out version) || version > _apiVersion)
                response.StatusCode = 404;
            else if (url.AbsolutePath.EndsWith("/cluster/config"))
                body = new JObject
                {
                    ["name"] = ClusterName,
                    ["guid"] = ClusterGuid,
                    ["local_serial"] = "SX410-301608-0001",
                    ["onefs_version"] = new JObject { ["release"] = "8.2.2.0" },
                    ["devices"] = new JArray(Enumerable.Range(1, _nodes).Select(lnn =>
                        new JObject { ["lnn"] = lnn, ["guid"] = ClusterGuid.Substring(0, 34) + lnn.ToString("00") }))
                }.ToString();
            else
                body = new JObject
                {
                    ["resource"] = string.Join("/", segments.Skip(2)),
                    ["query"] = url.Query.TrimStart('?'),
                    ["cluster"] = ClusterName
                }.ToString();

            var bytes = Encoding.UTF8.GetBytes(body);
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
