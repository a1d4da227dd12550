/*
 * Base for server entities that carry an id attribute, plus one static culture that all numeric
 * parsing in the models shares.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace TalneRia.Model.Base
{
    public abstract class EntityModel : ComModel
    {
        /// <summary>
        /// Shared by every model; each SetLocalization call replaces it for all later parses.
        /// </summary>
        public static CultureInfo Localization = CultureInfo.InvariantCulture;

        [XmlAttribute("id")]
        public string Id { get; set; }

        /// <summary>
        /// A comma anywhere in the sample picks Czech culture, so "12,5" parses as 12.5; otherwise
        /// invariant culture reads "12.5". A null sample throws.
        /// </summary>
        public static void SetLocalization(string check)
        {
            if (check.Contains(","))
            {
                Localization = new CultureInfo("cs-CZ");
                return;
            }
            Localization = CultureInfo.InvariantCulture;
        }

        public abstract void Init();
    }
}
