using System;
using GiftFireHoseNetwork.Utils;
using BestHTTP.Extensions;

namespace GiftFireHoseNetwork
{
    public static class GiftFireHoseNetworkExtensions
    {
        /// <summary>
        /// 给url设置参数
        /// </summary>
        public static UriBuilder Encrpt(this UriBuilder builder, string body)
        {
            // Replaces any existing query. The key hashes the body followed by the hash of a fixed
            // salt, so the server must hash exactly the same body.
            builder.Query = "accesskey=" + MD5EncrptWithSand(body);
            return builder;
        }

        /// <summary>
        /// 签名+sand
        /// </summary>
        public static string MD5EncrptWithSand(this string body)
        {
            return (body + "ATX".CalculateMD5Hash()).CalculateMD5Hash();
        }
    }
}
