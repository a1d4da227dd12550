/*
 * Converts objects to and from XML strings with XmlSerializer, and checks that a string is
 * well-formed XML.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TalneRia.Utils
{
    public static class Serial
    {
        public static object Deserialize(string xml, Type type, bool test_type = false)
        {
            try
            {
                // Removes only this exact UTF-8 declaration text before reading.
                xml = xml.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "");

                XmlSerializer _ser = new XmlSerializer(type);   

                using (TextReader reader = new StringReader(xml))
                {
                    object o = _ser.Deserialize(reader);
                    reader.Close();
                    return o;
                }
            }
            catch (Exception)
            {
            }

            // Any failure, including a null xml or XML that does not fit the type, ends here with
            // null.
            return null;
        }

        public static string Serialize<T>(T obj)
        {
            try
            {
                XmlSerializer _ser = new XmlSerializer(typeof(T));

                // StringWriter reports UTF-16, so the written declaration says utf-16.
                using (TextWriter writer = new StringWriter())
                {
                    _ser.Serialize(writer, obj);
                    return writer.ToString();
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        public static bool IsValidXml(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // Checks well-formedness only; any parse exception, including one from null input,
                // gives false.
                doc.LoadXml(xml);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
