/*
 * Looks up a value in a flat key/value string array.
 */
using System;

namespace TalneRia.Utils
{
    public static class CollectionExt
    {
        /// <summary>
        /// Matches the first element equal to key, whether it is a key or a value: {"id","5"} with
        /// "id" gives "5", and with "5" it throws.
        /// </summary>
        public static string GetPairedValue(this string[] array, string key)
        {
            int index = Array.IndexOf(array, key);
            if (index >= 0 && index < array.Length - 1 && array.Length > index)
            {
                return array[index + 1];
            }

            throw new Exception("Wrong pars bro");
        }
    }
}
