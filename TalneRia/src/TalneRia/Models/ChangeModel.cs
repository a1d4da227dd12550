/*
 * Maps a Change element whose Done flag arrives as an integer; Done is true only for exactly 1.
 */
using TalneRia.Model.Base;
using System;
using System.Xml.Serialization;

namespace TalneRia.Models
{
    [Serializable]
    [XmlRoot("Change")]
    public class ChangeModel : EntityModel
    {
        [XmlElement("Done")]
        public int DoneInt { get; set; }
        public bool Done { get {return (DoneInt == 1); } }

        public override void Init()
        {
            
        }
    }
}
