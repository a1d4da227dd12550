/*
 * Status reply from the server, read from a Retval element with a numeric Type and a Message, and
 * also built locally by Create to report client-side errors. IsOk treats every type except Error,
 * Empty and InternalError as success.
 */
using TalneRia.Model.Base;
using System;
using System.Xml.Serialization;

namespace TalneRia.Model
{
    [Serializable]
    [XmlRootAttribute(Namespace = "", ElementName = "Retval", DataType = "string", IsNullable = true)]
    public class Retval : ComModel
    {
        [XmlElement("Type")]
        public int Rettype { get; set; }

        [XmlElement("Message")]
        public string Message { get; set; }

        /// <summary>
        /// A Type value outside RetvalType prints as its number, e.g. "[7]: text".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}]: {1}", ((RetvalType)Rettype).ToString(), Message);
        }

        public bool IsOk()
        {
            return Rettype != (int)RetvalType.Error && Rettype != (int)RetvalType.Empty && Rettype != (int)RetvalType.InternalError;
        }

        public static Retval Create(RetvalType type, string msg)
        {
            return new Retval()
            {
                Rettype = (int)type,
                Message = msg
            };
        }

        /// <summary>
        /// If retval is not a Retval, the null from the as-cast throws inside the try, and the
        /// failure is logged and replaced by a generic Error Retval.
        /// </summary>
        public static Retval CreateRespError(ComModel retval, string error_title)
        {
            try
            {
                return Retval.Create(RetvalType.Error, "Response error - " + error_title + ": " + (retval as Retval).ToString());
            }
            catch (Exception exc)
            {
                ErrorHandle.Exception(exc, "Retval", "CreateRespError");
                return Retval.Create(RetvalType.Error, "Error: CreateRespError (failed, thrown exception)");
            }
        }
    }
}
