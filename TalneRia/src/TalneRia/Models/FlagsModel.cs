/*
 * Per-user flags read from a Flags element; integer fields become booleans that are true only when
 * the value is exactly 1.
 */
using TalneRia.Model.Base;
using System;
using System.Linq;
using System.Xml.Serialization;
using static System.Net.WebRequestMethods;

namespace TalneRia.Models
{
    [Serializable]
    [XmlRoot("Flags")]
    public class FlagsModel : EntityModel
    {
        /// <summary>
        /// Hides the inherited Id with its own id attribute.
        /// </summary>
        [XmlAttribute("id")]
        public new string Id { get; set; }

        [XmlElement("Uid")]
        public string Uid { get; set; }

        [XmlElement("Visited")]
        public int Visited { get; set; }

        [XmlElement("LastEula")]
        public int LastEula { get; set; }

        //data not from server:
        public bool ReadLastEula { get { return LastEula == 1; } }
        /// <summary>
        /// Visited of 1 means activated; 0 or any other value does not.
        /// </summary>
        public bool Activated {  get { return Visited == 1; } }

        public override void Init()
        {
        }
    }
}
