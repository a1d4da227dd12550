/*
 * Reflection helpers over enums: listing values, parsing names or numbers, and turning values into
 * hex text or their EnumDescription tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalneRia.Utils
{
    public static class Enum
    {
        public static List<T> GetValues<T>(bool ignore = false)
        {
            var values = System.Enum.GetValues(typeof(T)).OfType<T>().ToList();
            if (!ignore)
            {
                return values;
            }
            else
            {
                // With ignore set, values whose integer is negative are dropped.
                return values.Where(x => Convert.ToInt32(x) >= 0).ToList();
            }
        }

        /// <summary>
        /// Without is_int, only an exact, case-sensitive name matches and anything else returns
        /// def. With is_int, Enum.Parse also accepts numbers and names in any case: for LogLevel,
        /// "48" gives Error, while "5" parses to an unnamed value whose text "5" is not in the
        /// list, so def is returned. A string that Enum.Parse rejects throws the wrapped exception.
        /// </summary>
        public static T ParseEnum<T>(string item, T def = default, bool is_int = false)
            where T : System.Enum
        {
            // get list of enum
            List<T> evalues = Utils.Enum.GetValues<T>();
            List<string> values = evalues.Select(x => x.ToString()).ToList();
            try
            {
                if (is_int)
                {
                    var ret = (T)System.Enum.Parse(typeof(T), item, true);
                    item = ret.ToString();
                }

                if (values.Contains(item))
                {
                    var eret = evalues[values.IndexOf(item)];
                    return eret;
                }
            }
            catch (Exception e)
            {
                throw new Exception("Item not found in " + typeof(T).ToString() + " val: " + item + "exc: " + e.Message);
            }

            return def;
        }

        public static string EnumToString(System.Enum enumValue, bool hex = false)
        {
            if (hex)
            {
                return "0x" + Convert.ToInt32(enumValue).ToString("X");
            }

            return enumValue.ToString();
        }

        public static string GetDescription(System.Enum value)
        {
            // GetField is null for a value with no single named member, so such values fall back
            // to ToString.
            var fi = value.GetType().GetField(value.ToString());
            if (fi != null)
            {
                var attributes = (EnumDescriptionAttribute[])fi.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
                if (attributes.Length > 0 && attributes[0] != null)
                {
                    return attributes[0].Description;
                }
            }

            return value.ToString();
        }

    }
}
