/*
 * Describes the settings document: a Settings root holding Basics, Parameters, Flags and
 * LastLocation. XmlSerializer maps each of these to the child element named on its property. Init
 * has nothing to derive, so the deserialized values are used as read.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TalneRia.Models
{
    /// <summary>
    /// Holds two doubles for the last stored position. When nested under Settings, the element name
    /// comes from the XmlElement on the property, and this XmlRoot applies only if the class is
    /// serialized on its own.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("LastLocation")]
    public class LastLocation
    {

        [System.Xml.Serialization.XmlElement("Latitude")]
        public double Latitude { get; set; }

        [System.Xml.Serialization.XmlElement("Longitude")]
        public double Longitude { get; set; }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot("Flags")]
    public class Flags
    {

        [System.Xml.Serialization.XmlElement("NewAd")]
        public int NewAd { get; set; }

        [System.Xml.Serialization.XmlElement("NewCompany")]
        public int NewCompany { get; set; }

        [System.Xml.Serialization.XmlElement("NewJob")]
        public int NewJob { get; set; }
    }

    /// <summary>
    /// Holds three integer radii, one each for ads, jobs and companies; this code does not fix
    /// their unit.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Parameters")]
    public class Parameters
    {

        [System.Xml.Serialization.XmlElement("AdRadius")]
        public int AdRadius { get; set; }

        [System.Xml.Serialization.XmlElement("JobRadius")]
        public int JobRadius { get; set; }

        [System.Xml.Serialization.XmlElement("CompRadius")]
        public int CompRadius { get; set; }
    }

    [Serializable]
    [System.Xml.Serialization.XmlRoot("Basics")]
    public class Basics
    {

        [System.Xml.Serialization.XmlElement("Uid")]
        public string Uid { get; set; }

        [System.Xml.Serialization.XmlElement("PrimaryDevice")]
        public string PrimaryDevice { get; set; }
    }


    [Serializable]
    [System.Xml.Serialization.XmlRoot("Settings")]
    public class SettingsModel : Model.Base.EntityModel
    {
        [System.Xml.Serialization.XmlElement("Basics")]
        public Basics Basics { get; set; }

        [System.Xml.Serialization.XmlElement("Parameters")]
        public Parameters Parameters { get; set; }

        [System.Xml.Serialization.XmlElement("Flags")]
        public Flags Flags { get; set; }

        [System.Xml.Serialization.XmlElement("LastLocation")]
        public LastLocation LastLocation { get; set; }

        public override void Init()
        {
        }
    }

}
