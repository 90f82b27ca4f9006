using System;
using System.Text;
using BestHTTP;
using UnityEngine;

namespace GiftFireHoseNetwork
{
    public delegate void RequestSuccess<T>(T output);

    public delegate void RequestFailure(NetworkError error);

    /// <summary>
    /// The kinds of failure a request reports.
    /// </summary>
    public enum ErrorState
    {
        /// <summary>
        /// The server could not be reached, or the connection broke.
        /// </summary>
        RequestError,
        ConnectionTimedOut,
        TimedOut,
        /// <summary>
        /// The server answered with a status other than success.
        /// </summary>
        ServerError,
        /// <summary>
        /// The server's answer could not be read into the output.
        /// </summary>
        ParseError
    }

    /// <summary>
    /// Sends API.input as the body of API.operation to the domain the base info picks, signed with
    /// an accesskey, and answers with the output read from the reply or with a NetworkError.
    /// </summary>
    public class GiftFireHoseRequest<Operation, Input, Output>
        where Operation : GiftFireHoseAPIOperation, new()
        where Input : GiftFireHoseAPIInput, new()
        where Output : new()
    {
        public GiftFireHoseAPI<Operation, Input, Output> API = new GiftFireHoseAPI<Operation, Input, Output>();

        public void Request(RequestSuccess<Output> success, RequestFailure failure)
        {
            string body = API.input.GetString();
            string domain = GiftFireHoseAPIBaseHelper.in_debug_mode ? GiftFireHoseAPIBaseHelper.gift_fire_hose_domain_development : GiftFireHoseAPIBaseHelper.gift_fire_hose_domain_production;
            UriBuilder builder = new UriBuilder(domain + API.operation.route).SignWithAccessKey(body);
            HTTPMethods method = (HTTPMethods)Enum.Parse(typeof(HTTPMethods), API.operation.method, true);

            HTTPManager.MaxConnectionPerServer = GiftFireHoseConst.MaxConnectionPerServer;
            HTTPRequest request = new HTTPRequest(builder.Uri, method, (HTTPRequest req, HTTPResponse response) =>
            {
                if (req.State != HTTPRequestStates.Finished)
                {
                    ErrorState state = req.State == HTTPRequestStates.ConnectionTimedOut ? ErrorState.ConnectionTimedOut : req.State == HTTPRequestStates.TimedOut ? ErrorState.TimedOut : ErrorState.RequestError;
                    failure(new NetworkError { state = state, message = req.Exception != null ? req.Exception.Message : req.State.ToString() });
                    return;
                }
                if (!response.IsSuccess)
                {
                    failure(new NetworkError { state = ErrorState.ServerError, code = response.StatusCode, message = response.DataAsText });
                    return;
                }
                Output output;
                try
                {
                    output = JsonUtility.FromJson<Output>(response.DataAsText);
                }
                catch (Exception e)
                {
                    failure(new NetworkError { state = ErrorState.ParseError, code = response.StatusCode, message = e.Message });
                    return;
                }
                success(output);
            });
            request.RawData = Encoding.UTF8.GetBytes(body);
            request.ConnectTimeout = GiftFireHoseConst.ConnectionTimeout;
            request.Timeout = GiftFireHoseConst.RequestTimeout;
            request.Send();
        }
    }
}
