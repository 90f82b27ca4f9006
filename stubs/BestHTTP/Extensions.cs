// Stand-in for BestHTTP.Extensions (the HTTP client plugin's string helpers): CalculateMD5Hash.
using System;
using System.Security.Cryptography;
using System.Text;

namespace BestHTTP.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// The lowercase hex MD5 of the string's UTF-8 bytes.
        /// </summary>
        public static string CalculateMD5Hash(this string input)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }
    }
}
