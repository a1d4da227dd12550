/*
 * Token record: an id attribute, the token text and the number of the entity it belongs to.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TalneRia.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Token")]
    public class TokenModel : Model.Base.EntityModel
    {
        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id { get; set; }
        [System.Xml.Serialization.XmlElement("TokenString")]
        public string TokenString { get; set; }
        /// <summary>
        /// Mapped from the "Eid" element rather than a matching name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Eid")]
        public int EntityId { get; set; }

        public override void Init()
        {
        }
    }
}
