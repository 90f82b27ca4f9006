/*
 * Converts numeric strings to long, int or double. Each string is first parsed as a decimal using
 * the invariant culture, so "1.5" parses the same way whatever the device locale is. Converting
 * that decimal to an integer rounds half to even, so "2.5" becomes 2 and "3.5" becomes 4.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace Jalsarix.Mediation
{
    /// <summary>
    /// 类型转换工具
    /// </summary>
    public class ConvertUtil
    {
        public ConvertUtil()
        {

        }

        public static long Str2Long(string str)
        {
            return System.Convert.ToInt64(System.Convert.ToDecimal(str, System.Globalization.CultureInfo.InvariantCulture));
        }

        public static int Str2Int(string str)
        {
            return System.Convert.ToInt32(System.Convert.ToDecimal(str, System.Globalization.CultureInfo.InvariantCulture));
        }

        public static double Str2Double(string str){
            return System.Convert.ToDouble(System.Convert.ToDecimal(str, System.Globalization.CultureInfo.InvariantCulture));
        }

    }
}
