/*
 * Subscription record with a day count and a remaining-day count, and nothing to derive in Init.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TalneRia.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Subscription")]
    public class SubscriptionModel : Model.Base.EntityModel
    {
        [System.Xml.Serialization.XmlElement("Days")]
        public int Days { get; set; }

        /// <summary>
        /// Read from the "Sum" element, not from "RemainingDays".
        /// </summary>
        [System.Xml.Serialization.XmlElement("Sum")]
        public int RemainingDays { get; set; }

        public override void Init()
        {

        }
    }
}
