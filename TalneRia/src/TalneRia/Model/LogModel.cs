/*
 * Maps a Log element with a Message child; Init does nothing.
 */
using TalneRia.Model.Base;
using System.Xml.Serialization;

namespace TalneRia.Model
{
    [XmlRoot("Log")]
    public class LogModel : EntityModel
    {
        [XmlElement("Message")]
        public string Message { get; set; }

        public override void Init()
        {
        }
    }
}
