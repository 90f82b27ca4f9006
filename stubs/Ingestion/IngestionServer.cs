// Stand-in for the tracking's ingestion server: an HTTP server on a free loopback port that takes
// signed batches of records on "/in-app-liquidate" and "/in-app-behavior" and keeps them by route.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Ingestion
{
    /// <summary>
    /// Refuses (403) a batch whose accesskey query isn't the MD5 of the body followed by the MD5 of
    /// "ATX"; otherwise reads the body as a JSON list of records, keeps them and answers with one
    /// RecordId per record.
    /// </summary>
    public class IngestionServer
    {
        private readonly Dictionary<string, List<string>> records = new Dictionary<string, List<string>>
        {
            { "/in-app-liquidate", new List<string>() },
            { "/in-app-behavior", new List<string>() }
        };
        private HttpListener listener;

        public IngestionServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }

        public int Port { get; private set; }

        /// <summary>
        /// The domain to point the tracking at.
        /// </summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        /// <summary>
        /// Listens on the port; after Stop it can start again.
        /// </summary>
        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            HttpListener current = listener;
            Task.Run(() => Serve(current));
        }

        /// <summary>
        /// Closes the port: until the next Start the server can't be reached.
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        /// <summary>
        /// The JSON of each record kept for the route, in the order they came.
        /// </summary>
        public List<string> Received(string route)
        {
            lock (records)
            {
                return records[route].ToList();
            }
        }

        private async Task Serve(HttpListener current)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await current.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string route = context.Request.Url.AbsolutePath;
            if (!records.ContainsKey(route))
            {
                Reply(context, 404, "{\"status\":404,\"msg\":\"no such route\"}");
                return;
            }
            if (context.Request.QueryString["accesskey"] != Md5(body + Md5("ATX")))
            {
                Reply(context, 403, "{\"status\":403,\"msg\":\"bad accesskey\"}");
                return;
            }
            List<string> batch;
            try
            {
                batch = JsonDocument.Parse(body).RootElement.EnumerateArray().Select(e => e.GetRawText()).ToList();
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                Reply(context, 400, "{\"status\":400,\"msg\":\"not a list of records\"}");
                return;
            }
            // Batches are answered one at a time, so the ids follow on from those kept; the records
            // are kept once the answer is out, so a caller who sees them can stop the server.
            int kept = Received(route).Count;
            var ids = batch.Select((record, i) => new { RecordId = route.Substring(1) + "-" + (kept + i + 1) });
            Reply(context, 200, JsonSerializer.Serialize(new { status = 0, msg = "ok", data = new { FailedPutCount = 0, RequestResponses = ids } }));
            lock (records)
            {
                records[route].AddRange(batch);
            }
        }

        private static void Reply(HttpListenerContext context, int status, string json)
        {
            byte[] data = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private static string Md5(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
