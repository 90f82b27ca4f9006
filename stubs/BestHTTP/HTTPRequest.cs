// Stand-in for BestHTTP (the HTTP client plugin): HTTPRequest, HTTPResponse, HTTPManager and the
// methods and states the tracking's request uses. Send hands on to HttpClient off the main thread,
// and the finished callback comes on a later frame of the engine loop, never inside Send.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public static class HTTPManager
    {
        /// <summary>
        /// Connections open at once to one server; read when the first request is sent.
        /// </summary>
        public static byte MaxConnectionPerServer = 4;

        internal static readonly HttpRequestOptionsKey<TimeSpan> ConnectTimeoutKey = new HttpRequestOptionsKey<TimeSpan>("ConnectTimeout");

        private static HttpClient client;

        internal static HttpClient Client
        {
            get
            {
                if (client == null)
                {
                    SocketsHttpHandler handler = new SocketsHttpHandler { MaxConnectionsPerServer = MaxConnectionPerServer, ConnectCallback = Connect };
                    client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                }
                return client;
            }
        }

        /// <summary>
        /// Opens the connection within the ConnectTimeout of the request that asked for it.
        /// </summary>
        private static async ValueTask<Stream> Connect(SocketsHttpConnectionContext context, CancellationToken token)
        {
            context.InitialRequestMessage.Options.TryGetValue(ConnectTimeoutKey, out TimeSpan timeout);
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            using (CancellationTokenSource connecting = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                connecting.CancelAfter(timeout);
                try
                {
                    await socket.ConnectAsync(context.DnsEndPoint, connecting.Token);
                    return new NetworkStream(socket, true);
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    socket.Dispose();
                    throw new TimeoutException("Connection timed out");
                }
                catch
                {
                    socket.Dispose();
                    throw;
                }
            }
        }
    }

    public class HTTPResponse
    {
        public HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }

        public int StatusCode { get; private set; }

        public string DataAsText { get; private set; }

        public bool IsSuccess
        {
            get { return StatusCode >= 200 && StatusCode < 300; }
        }
    }

    public class HTTPRequest
    {
        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.methodType = methodType;
            this.callback = callback;
        }

        public byte[] RawData { get; set; }

        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        public HTTPRequestStates State { get; private set; }

        /// <summary>
        /// Why the request ended in a state other than Finished.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Sends on a worker thread; the callback runs on a later frame with the response, or with
        /// null and the failed state.
        /// </summary>
        public void Send()
        {
            State = HTTPRequestStates.Processing;
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            message.Options.Set(HTTPManager.ConnectTimeoutKey, ConnectTimeout);
            HttpClient client = HTTPManager.Client;
            Task.Run(async () =>
            {
                HTTPRequestStates state = HTTPRequestStates.Finished;
                HTTPResponse response = null;
                Exception failure = null;
                using (CancellationTokenSource timeout = new CancellationTokenSource(Timeout))
                {
                    try
                    {
                        HttpResponseMessage answer = await client.SendAsync(message, timeout.Token);
                        response = new HTTPResponse((int)answer.StatusCode, await answer.Content.ReadAsStringAsync(timeout.Token));
                    }
                    catch (OperationCanceledException e)
                    {
                        state = HTTPRequestStates.TimedOut;
                        failure = e;
                    }
                    catch (Exception e)
                    {
                        state = e.InnerException is TimeoutException ? HTTPRequestStates.ConnectionTimedOut : HTTPRequestStates.Error;
                        failure = e;
                    }
                }
                Engine.Post(() =>
                {
                    State = state;
                    Exception = failure;
                    callback(this, response);
                });
            });
        }
    }
}
