/*
 * Describes an app version entry and packs per-platform details into one small integer.
 * PrepareSpecs builds that integer, and Init unpacks the low byte of SpecialField into Specifics,
 * so Init must run before Specifics is read.
 */
using TalneRia.Model.Base;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalneRia.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Version")]
    public class VersionModel : ComModel
    {
        /// <summary>
        /// Platform constants share values: WINDOWS, IOS and ANDROID are all 0, IPHONE and
        /// SMARTPHONE are 1, and IPAD and TABLET are 2.
        /// </summary>
        public const int WINDOWS = 0;
        public const int IOS = 0;
        public const int IPHONE = 1;
        public const int IPAD = 2;
        public const int ANDROID = 0;
        public const int SMARTPHONE = 1;
        public const int TABLET = 2;

        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id { get; set; }
        [System.Xml.Serialization.XmlElement("appid")]
        public int AppId { get; set; }
        [System.Xml.Serialization.XmlElement("version")]
        public int Version { get; set; }
        [System.Xml.Serialization.XmlElement("name")]
        public string VersionName { get; set; }
        [System.Xml.Serialization.XmlElement("specs")]
        public int SpecialField { get; set; }

        public VersionSpecifics Specifics { get; set; }

        public bool HasSpecial()
        {
            return (this.SpecialField > 0);
        }

        public void Init()
        {
            // Bit 0 is Defined, bits 1–3 are App and bits 4–7 are Specifics; 21 unpacks to Defined
            // true, App 2, Specifics 1.
            int specs = this.SpecialField & 255;

            this.Specifics = new VersionSpecifics();
            this.Specifics.Defined = ((specs & 1) == 1);
            this.Specifics.App = (specs >> 1) & 7;
            this.Specifics.Specifics = (specs >> 4) & 15;
        }

        /// <summary>
        /// The inverse of Init, with bit 0 always set: app 2 and specs 1 give 1 + 4 + 16 = 21.
        /// Inputs are not masked, so an app above 7 or specs above 15 spill into other fields.
        /// </summary>
        public static int PrepareSpecs(int app, int specs)
        {
            int ret = 1;
            ret = ret + (app << 1);
            ret = ret + (specs << 4);
            return ret;
        }

        [Serializable]
        public class VersionSpecifics
        {
            public bool Defined;
            public int App;
            public int Specifics;
        }

        public enum VersionSpecApp
        {
            Wfp = 0,
            Android = 1,
            Ios = 2
        }
    }
}
