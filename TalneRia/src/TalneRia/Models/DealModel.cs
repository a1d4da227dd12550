/*
 * Deal between a publisher and a taker, read from a Deal element with numeric Exists and State
 * flags. Init must run after parsing, because IsConfirmed reads the private State that Init copies
 * from StateInt.
 */
using TalneRia.Model.Base;
using System;
using System.Linq;
using System.Xml.Serialization;
using static System.Net.WebRequestMethods;

namespace TalneRia.Models
{
    [Serializable]
    [XmlRoot("Deal")]
    public class DealModel : EntityModel
    {
        /// <summary>
        /// Hides the inherited Id with its own id attribute.
        /// </summary>
        [XmlAttribute("id")]
        public new string Id { get; set; }

        [XmlElement("Publisher")]
        public User Publisher { get; set; }

        [XmlElement("Taker")]
        public User Taker { get; set; }

        [XmlElement("Exists")]
        public int Exists { get; set; }

        [XmlElement("State")]
        public int StateInt { get; set; }

        //data not from server:
        private EntityType Entity;
        private DealState State;

        public bool IsConfirmed { get { return (State == DealState.Confirmed); } }
        /// <summary>
        /// True only when Exists is exactly 1.
        /// </summary>
        public bool IsExisting { get { return Exists == 1; } }
        //------------------

        public override void Init()
        {
            State = (DealState)StateInt;
        }

        /// <summary>
        /// A user reference holding the id attribute plus the element text, e.g. &lt;Taker
        /// id="7"&gt;name&lt;/Taker&gt;.
        /// </summary>
        public class User
        {
            [XmlAttribute("id")]
            public string Id { get; set; }

            [XmlText]
            public string Text { get; set; }
        }
    }
}
