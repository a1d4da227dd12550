/*
 * Cuts a string into consecutive pieces of at most the given length, with the remainder last;
 * "abcdefg" with length 3 gives "abc", "def", "g".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalneRia.Ext
{
    public static class StringExt
    {
        public static List<string> SplitByLength(this string str, int length)
        {
            // A null or empty input, or a length of zero or less, returns a one-item list holding
            // the input unchanged.
            if (String.IsNullOrEmpty(str) || (length <= 0))
            {
                return new List<string>() { str };
            }

            List<string> list = new List<string>();

            for (int i = 0; i < str.Length; i += length)
            {
                list.Add(str.Substring(i, Math.Min(length, str.Length - i)));
            }

            return list;
        }
    }
}
