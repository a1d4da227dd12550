/*
 * Conversion and text-formatting helpers: generic parsing from any object, Unix-second timestamps,
 * display strings for numbers and dates, fixed-length string chunks and short random ids.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace TalneRia.Utils
{
    /// <summary>
    /// Formatting events 
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// Each listed type is parsed from obj.ToString() using the current culture, so
        /// UniversalParse&lt;int&gt;(42L) gives 42. When parsing fails, and for types not listed
        /// such as DateTime or decimal, it falls back to a direct cast. That cast throws
        /// InvalidCastException unless obj already is a T, so UniversalParse&lt;int&gt;("abc")
        /// throws.
        /// </summary>
        public static T UniversalParse<T>(object obj)
        {
            if (obj == null) return default(T);
            switch (Type.GetTypeCode(typeof(T)))
            {
                case System.TypeCode.Int32:
                    if (int.TryParse(obj.ToString(), out int i))
                    {
                        return (T)(object)i;
                    }
                    break;
                case System.TypeCode.String: return (T)(object)obj.ToString();
                case System.TypeCode.Single:
                    if (float.TryParse(obj.ToString(), out float i1))
                    {
                        return (T)(object)i1;
                    }
                    break;
                case System.TypeCode.Double:
                    if (double.TryParse(obj.ToString(), out double i2))
                    {
                        return (T)(object)i2;
                    }
                    break;
                case System.TypeCode.Boolean:
                    if (bool.TryParse(obj.ToString(), out bool i3))
                    {
                        return (T)(object)i3;
                    }
                    break;
                case System.TypeCode.Int64:
                    if (long.TryParse(obj.ToString(), out long i4))
                    {
                        return (T)(object)i4;
                    }
                    break;
                case System.TypeCode.Char:
                    if (char.TryParse(obj.ToString(), out char i5))
                    {
                        return (T)(object)i5;
                    }
                    break;
            }

            return (T)obj;
        }

        // prepare pars for prep-stmt
        public static object[] PrepareObjectPars(params object[] pars)
        {
            var arr = new List<object>();
            foreach (object p in pars)
            {
                arr.Add(p);
            }

            return arr.ToArray();
        }

        public static int NowToInt()
        {
            // Whole seconds since the Unix epoch in UTC, truncated toward zero.
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static int DateToInt(DateTime dt)
        {
            // dt's Kind is ignored, so a local time differs from NowToInt by the UTC offset; new
            // DateTime(1970, 1, 2) gives 86400.
            return (int)(dt - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static string Timestamp(DateTime dt)
        {
            // Uses a comma before the milliseconds; this is the timestamp at the start of each log
            // line.
            return dt.ToString("yyyy-MM-dd HH:mm:ss,fff");
        }

        public static string TimestampNow()
        {
            return Timestamp(DateTime.Now);
        }

        public static string FloatFormat(double f)
        {
            // Three bands: below 10 keeps up to two decimals (3.14159 gives "3.14", 5.0 gives
            // "5"), below 100 truncates (42.9 gives "42"), and from 100 up truncates to tens
            // (1234.5 gives "1230"). Negative numbers fall in the first band.
            if (f < 10) return string.Format("{0:0.##}", f);
            if (f < 100) return string.Format("{0}", (int)f);
            return string.Format("{0}", ((int)f / 10) * 10);
        }

        public static string[] SplitString(string input, int length)
        {
            if (string.IsNullOrEmpty(input) || length <= 0)
                throw new ArgumentException("Input string cannot be empty, and chunk length must be greater than zero.");

            int inputLength = input.Length;
            // Rounds up so the remainder gets its own chunk: "abcdefg" with length 3 gives 3
            // chunks, "abc", "def" and "g".
            int numChunks = (int)Math.Ceiling((double)inputLength / length);

            string[] chunks = new string[numChunks];

            for (int i = 0; i < numChunks; i++)
            {
                int startIndex = i * length;
                int lengthOfChunk = Math.Min(length, inputLength - startIndex);
                chunks[i] = input.Substring(startIndex, lengthOfChunk);
            }

            return chunks;
        }

        public static string ShortGuid()
        {
            // The first group of a new GUID's default text, which is 8 hex characters.
            return Guid.NewGuid().ToString().Split('-')[0];
        }
    }
}
