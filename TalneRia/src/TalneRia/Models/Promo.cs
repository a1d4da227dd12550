/*
 * Reads promotions from XML and derives their validity window. PromoList.DeserializeList returns
 * the inner list of Promo elements. Each PromoModel then needs Init before its time fields and
 * type mean anything, because Init turns Start and Days into StartTime and EndTime and sets
 * IsValid through TimeLeft.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TalneRia.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Promos")]
    public class PromoList
    {
        [System.Xml.Serialization.XmlElement("Promo")]
        public List<PromoModel> Promos;

        public static List<PromoModel> DeserializeList(string xml)
        {
            PromoList list = (PromoList)Utils.Serial.Deserialize(xml, typeof(PromoList), false);
            return list.Promos;
        }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot("Promo")]
    public class PromoModel
    {
        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id { get; set; }

        [System.Xml.Serialization.XmlElement("UserId")]
        public int UserId { get; set; }

        [System.Xml.Serialization.XmlElement("Type")]
        public int Type { get; set; }

        [System.Xml.Serialization.XmlElement("Days")]
        public int Days { get; set; }

        [System.Xml.Serialization.XmlElement("Start")]
        public string Start { get; set; }

        public DateTime StartTime;
        public DateTime EndTime;
        public PromoType PromoType;
        public bool IsIndividual;
        public bool IsValid = true;

        /// <summary>
        /// Returns the time left until EndTime, measured against local now and clamped at zero;
        /// once it reaches zero, IsValid becomes false and nothing here sets it back.
        /// </summary>
        public TimeSpan TimeLeft()
        {
            TimeSpan left = this.EndTime - DateTime.Now;
            if (left <= TimeSpan.Zero)
            {
                this.IsValid = false;
                left = TimeSpan.Zero;
            }
            return left;
        }

        public void Init()
        {
            // A UserId of -1 marks a promotion that is not tied to one user.
            if (this.UserId == -1)
            {
                this.IsIndividual = false;
            }
            else
            {
                this.IsIndividual = true;
            }
            this.PromoType = (PromoType)this.Type;
            this.StartTime = DateTime.Parse(this.Start);
            // Start is cut to midnight, so a Start at any time of day with Days 30 ends at
            // midnight thirty days after that date.
            this.StartTime = this.StartTime.Date;
            this.EndTime = this.StartTime.AddDays(this.Days);
            this.TimeLeft();
        }

        public static string TypeDescription(PromoType type)
        {
            if (type == PromoType.FreeJobsUnlimitedCountdown)
            {
                return "Inzerce prací pro firmy zcela zdarma, neomezené množství po určitou dobu od vyhlášení.";
            }
            return "";
        }
    }
}
