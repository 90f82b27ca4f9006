/*
 * Defines the pieces a tracking request is built from: shared connection limits, timeouts and HTTP
 * method names, an error record, an abstract input that renders itself as a string, an operation
 * with route and method, and a generic container that creates one operation, input and output
 * together. GiftFireHoseAPIBaseHelper keeps one GiftFireHoseAPIBaseInfo behind static properties.
 * Its getters read whatever ConfigAPIBaseInfo last stored, so configuration has to come before any
 * read.
 */
using System;
using GiftFireHoseNetwork.Utils;
using UnityEngine;
using BestHTTP;

namespace GiftFireHoseNetwork
{
    public class GiftFireHoseConst
    {
        /// <summary>
        /// 每个服务器的最大连接数
        /// </summary>
        public static readonly byte MaxConnectionPerServer = 3;
        public static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(30);
        public static readonly TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(10);

        public static readonly string POST = "POST";
        public static readonly string GET = "GET";

    }

    public struct NetworkError
    {
        public ErrorState state;
        public int code;
        public string message;

        /// <summary>
        /// Renders the state name, numeric code and message on one line, for example code 500 with
        /// message "x" gives "...Code:500, msg:x".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Req State:{0}, Code:{1}, msg:{2}", state.ToString(), code, message);
        }
    }

    abstract public class GiftFireHoseAPIInput
    {
        /// <summary>
        /// Each concrete input returns its own string form, which becomes the request payload.
        /// </summary>
        abstract public string GetString();
    }

    public class GiftFireHoseAPIOperation
    {
        public string route { get; set; }
        public string method { get; set; }
    }

    public class GiftFireHoseAPIOutput
    {
        public GiftFireHoseAPIOutput()
        {
        }
    }

    /// <summary>
    /// The new() constraints let the constructor create all three parts, so a freshly built API
    /// object never holds null operation, input or output.
    /// </summary>
    public class GiftFireHoseAPI<Operation, Input, Output>
        where Operation : GiftFireHoseAPIOperation, new()
        where Input : GiftFireHoseAPIInput, new()
        where Output : new()
    {
        public Operation operation;
        public Input input;
        public Output output;

        public GiftFireHoseAPI()
        {
            operation = new Operation();
            input = new Input();
            output = new Output();
        }
    }

    /// <summary>
    /// API基础配置
    /// </summary>
    public class GiftFireHoseAPIBaseHelper : GiftFireHoseSingleton<GiftFireHoseAPIBaseHelper>
    {
        private GiftFireHoseAPIBaseInfo _config;

        public GiftFireHoseAPIBaseHelper()
        {

        }

        #region ----------------------Get config
        /// <summary>
        /// The setter writes into the shared config object, so every later reader sees the change;
        /// GiftFireHoseTrack.Config copies its debug flag in through this setter.
        /// </summary>
        public static bool in_debug_mode
        {
            get { return GiftFireHoseAPIBaseHelper.Instance._config.in_debug_mode; }
            set { GiftFireHoseAPIBaseHelper.Instance._config.in_debug_mode = value; }
        }

        public static string gift_fire_hose_domain_development
        {
            get { return GiftFireHoseAPIBaseHelper.Instance._config.gift_fire_hose_domain_development; }
        }

        public static string gift_fire_hose_domain_production
        {
            get { return GiftFireHoseAPIBaseHelper.Instance._config.gift_fire_hose_domain_production; }
        }

        public static string gift_fire_hose_ad_event_route
        {
            get { return GiftFireHoseAPIBaseHelper.Instance._config.gift_fire_hose_ad_event_route; }
        }

        public static string gift_fire_hose_custom_event_route
        {
            get { return GiftFireHoseAPIBaseHelper.Instance._config.gift_fire_hose_custom_event_route; }
        }

        /// <summary>
        /// Replaces the stored reference outright, so the last call wins and earlier values are not
        /// merged.
        /// </summary>
        public void ConfigAPIBaseInfo(GiftFireHoseAPIBaseInfo info)
        {
            _config = info;
        }
        #endregion
    }

    class ReportData
    {
        public string data;
    }
}
