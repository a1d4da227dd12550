/*
 * Ad listings parsed from an Ads element, where every field arrives as text; the Init methods then
 * rewrite those same properties into display strings in place. ListItemInit formats for a list row
 * and ViewDetailInit for a detail view. Each expects raw server values and should run once per
 * object, because a second run would try to parse text such as "3 km". Number parsing goes through
 * the shared EntityModel culture, chosen from a sample value.
 */
using TalneRia.Model.Base;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalneRia.Models
{
    [Serializable]
    [XmlRoot("Ads")]
    public class AdsList : EntityModelList
    {
        [XmlElement("Ad")]
        public List<AdModel> Ads;

        /// <summary>
        /// Upcasts Ads so EntityModelList.ExtractMembers can filter them.
        /// </summary>
        public override List<EntityModel> GetMembers()
        {
            return ConvertMembers<AdModel>(Ads);
        }
    }

    [Serializable]
    [XmlRoot("Ad")]
    public class AdModel : EntityModel
    {
        [XmlAttribute("uid")]
        public string Uid { get; set; }

        [XmlElement("Title")]
        public string Title { get; set; }

        [XmlElement("HowFar")]
        public string HowFar { get; set; }

        [XmlElement("State")]
        public string State { get; set; }

        [XmlElement("Duration")]
        public string Duration { get; set; }

        [XmlElement("Distance")]
        public string Distance { get; set; }

        [XmlElement("User")]
        public string UserName { get; set; }

        [XmlElement("Price")]
        public string Price { get; set; }

        [XmlElement("Pickup")]
        public string Pickup { get; set; }

        [XmlElement("From")]
        public string From { get; set; }

        [XmlElement("To")]
        public string To { get; set; }

        [XmlElement("Desc")]
        public string Desc { get; set; }

        [XmlElement("Photo")]
        public string Photo { get; set; }

        [XmlElement("FromLat")]
        public string FromLat { get; set; }

        [XmlElement("FromLong")]
        public string FromLong { get; set; }

        [XmlElement("ToLat")]
        public string ToLat { get; set; }

        [XmlElement("ToLong")]
        public string ToLong { get; set; }

        /// <summary>
        /// Set only by the Init methods, derived from Pickup.
        /// </summary>
        public string PickupTime { get; set; }
        public string PickupDate { get; set; }

        /// <summary>
        /// Numeric distance kept after HowFar has been turned into display text.
        /// </summary>
        public double HowFarFl { get; set; }

        public void ListItemInit()
        {
            // The culture chosen from HowFar is reused for Distance below, so both must use the
            // same decimal separator.
            SetLocalization(HowFar);
            HowFarFl = double.Parse(HowFar, Localization);
            HowFar = Utils.Format.FloatFormat(HowFarFl);
            HowFar += " km";
            float distNum = float.Parse(Distance, Localization);
            // The cast truncates: "12,7" gives "trasa 12 km".
            Distance = "trasa " + ((int)distNum).ToString() + " km";

            // Pickup is parsed in the current culture with no provider, then shown as day.month,
            // hours:minutes.
            PickupTime = "odvoz " + DateTime.Parse(Pickup).ToString("dd.MM, HH:mm");
            // An empty or "0" price shows as negotiable text; any other value gets the currency
            // suffix.
            if (string.IsNullOrEmpty(Price) || Price == "0")
            {
                Price = "Dohodou";
            }
            else
            {
                Price += " Kč";
            }
        }

        public void DetailInit()
        {
            Price = string.Format("{0:#,0}", Price);
        }

        public void ViewDetailInit()
        {
            // Here the culture comes from Distance, the only number parsed in this method.
            SetLocalization(Distance);

            DateTime dateTmp = DateTime.Parse(Pickup);

            PickupTime = dateTmp.ToString("HH:mm");
            PickupDate = dateTmp.ToString("dd. MM. yyyy");
            // Added unconditionally, unlike in ListItemInit, so an empty Price shows only the
            // suffix.
            Price += " Kč";

            // Rounds up: "12,1" gives "13 km".
            Distance = Math.Ceiling(float.Parse(Distance, Localization)).ToString() + " km";
        }

        public override void Init()
        {
        }
    }
}
