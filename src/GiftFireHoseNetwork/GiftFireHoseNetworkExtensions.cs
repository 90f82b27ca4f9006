/*
 * Signs request bodies. MD5SignWithSalt hashes the body joined with the MD5 of a fixed salt, and
 * SignWithAccessKey puts that digest into the URL query as accesskey.
 */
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
        public static UriBuilder SignWithAccessKey(this UriBuilder builder, string body)
        {
            // Assigning Query replaces any parameters already on the builder.
            builder.Query = "accesskey=" + MD5SignWithSalt(body);
            return builder;
        }

        /// <summary>
        /// 签名+salt
        /// </summary>
        public static string MD5SignWithSalt(this string body)
        {
            return (body + "ATX".CalculateMD5Hash()).CalculateMD5Hash();
        }
    }
}
