/*
 * Base for objects exchanged with the server as XML. It serializes through Serial and parses a
 * reply either as the expected model type T or, failing that, as a Retval status message.
 * ParseResponseObject is the entry point for replies and never throws: empty text, unparseable
 * text and exceptions all come back as an Error Retval. GetAs and IsRetval let callers tell a
 * status reply from a data reply before casting.
 */
using System;
using System.Xml.Serialization;
using TalneRia.Model;
using TalneRia.Utils;
using System.IO;
using static TalneRia.Utils.Serial;

namespace TalneRia.Model.Base
{
    [Serializable]
    public abstract class ComModel
    {
        /// <summary>
        /// A plain cast: an object that is not a T throws InvalidCastException, which is rethrown,
        /// so a non-null instance never yields null here.
        /// </summary>
        public T GetAs<T>() where T: ComModel
        {
            try
            {
                return (T)this;
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }

        public  Retval AsRetval()
        {
            return GetAs<Retval>();
        }

        public bool IsRetval()
        {
            return IsRetval(this);
        }

        /// <summary>
        /// Compares the exact runtime type, so a subclass of Retval does not count; a null argument
        /// throws.
        /// </summary>
        public static bool IsRetval(object o)
        {
            if(o.GetType() == typeof(Retval))
            {
                return true;
            }
            return false;
        }

        //Serialize
        public static string ToXml(ComModel cm)
        {
            return Serial.Serialize(cm);
        }

        //Deserialize
        public static ComModel FromXml<T>(string xml) where T : ComModel
        {
            object o = Serial.Deserialize(xml, typeof(T), true); //if type is other, deserialize convert is null
            // When the T attempt yields null, the same text is read again as a Retval and that
            // result is returned instead.
            if(o == null)
            {
                return (Retval)Serial.Deserialize(xml, typeof(Retval), false); //else must be retval type
            }
            return (T)o;
        }

        public static ComModel ParseResponseObject<T>(string resp) where T: ComModel
        {
            // Null or empty text becomes an Error Retval before any parsing is tried.
            if (string.IsNullOrEmpty(resp))
            {
                return Retval.Create(RetvalType.Error, "Chyba v odpovědi serveru");
            }
            try
            {
                ComModel response = ComModel.FromXml<T>(resp);
                if (response == null)
                {
                    response = ComModel.FromXml<Retval>(resp);
                }
                // Text that is neither T nor a Retval, e.g. an HTML error page.
                return response ?? Retval.Create(RetvalType.Error, "ComModel object parse error, " + resp);
            }
            catch(Exception exc)
            {
                // Any exception from deserialization is reported in the message instead of
                // propagating.
                return Retval.Create(RetvalType.Error, "ComModel object parse error, " + exc.Message);
            }
            
        }

        public static bool IsComModel(string resp)
        {
            return TalneRia.Utils.Serial.IsValidXml(resp);
        }
    }
}
