/*
 * Maps user and company accounts from XML. UserList exposes its User elements as generic entity
 * models for shared list code. UserModel adds read-only views over raw fields: IsCompany from the
 * Company text, and CpState with its Czech label from Status. CreateSecret builds a short string
 * from the nick, the email and the current UTC clock.
 */
using TalneRia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TalneRia.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Users")]
    public class UserList : Model.Base.EntityModelList
    {
        [System.Xml.Serialization.XmlElement("User")]
        public List<UserModel> Users;

        /// <summary>
        /// Passes the Users list to the base class's ConvertMembers, typed as UserModel.
        /// </summary>
        public override List<Model.Base.EntityModel> GetMembers()
        {
            return this.ConvertMembers<UserModel>(this.Users);
        }
    }


    [Serializable]
    [System.Xml.Serialization.XmlRoot("User")]
    public class UserModel : Model.Base.EntityModel
    {
        [System.Xml.Serialization.XmlElement("Email")]
        public string Email { get; set; }
        [System.Xml.Serialization.XmlElement("Nick")]
        public string Nick { get; set; }
        [System.Xml.Serialization.XmlElement("Bio")]
        public string Bio { get; set; }
        [System.Xml.Serialization.XmlElement("Phone")]
        public string Phone { get; set; }
        [System.Xml.Serialization.XmlElement("Photo")]
        public string Photo { get; set; }
        [System.Xml.Serialization.XmlElement("Company")]
        public string Company { get; set; }
        [System.Xml.Serialization.XmlElement("Ico")]
        public string Ico { get; set; }
        [System.Xml.Serialization.XmlElement("ContactPhone")]
        public string ContactPhone { get; set; }
        [System.Xml.Serialization.XmlElement("ContactPerson")]
        public string ContactName { get; set; }
        [System.Xml.Serialization.XmlElement("ContactEmail")]
        public string ContactEmail { get; set; }
        [System.Xml.Serialization.XmlElement("PrimaryContactPerson")]
        public string AdminName { get; set; }
        [System.Xml.Serialization.XmlElement("PrimaryContactPhone")]
        public string AdminPhone { get; set; }
        [System.Xml.Serialization.XmlElement("PrimaryContactEmail")]
        public string AdminEmail { get; set; }
        [System.Xml.Serialization.XmlElement("Status")]
        public int Status { get; set; }
        [System.Xml.Serialization.XmlElement("Country")]
        public string Country { get; set; }
        [System.Xml.Serialization.XmlElement("Province")]
        public string Province { get; set; }
        [System.Xml.Serialization.XmlElement("Region")]
        public string Region { get; set; }
        [System.Xml.Serialization.XmlElement("UserCount")]
        public int UserCount { get; set; }
        [System.Xml.Serialization.XmlElement("CompanyCount")]
        public int CompanyCount { get; set; }

        /// <summary>
        /// True only for the exact text "1"; null, "0", "true" or anything else counts as a plain
        /// user.
        /// </summary>
        public bool IsCompany
        {
            get
            {
                return (this.Company == "1");
            }
        }

        /// <summary>
        /// Casts the raw Status number to CompanyState with no check on its range.
        /// </summary>
        public CompanyState CpState
        {
            get
            {
                return (CompanyState)this.Status;
            }
        }

        /// <summary>
        /// Returns a Czech label for each known company state; any other value, including one
        /// outside the enum, gives "Neznámý".
        /// </summary>
        public string CpStateToString()
        {
            switch (this.CpState)
            {
                case CompanyState.EditAwaited:
                    return "Nutná editace";
                case CompanyState.EditSent:
                    return "Ověřuje se";
                case CompanyState.EditConfirmed:
                    return "Schváleno";
                case CompanyState.EditDeclined:
                    return "Zamítnuto";
                case CompanyState.EditDeclineMissing:
                    return "Chybějící info";
                case CompanyState.EditDeclineWrong:
                    return "Špatné info";
                case CompanyState.EditDeclineMisleading:
                    return "Zavádějící info";
                case CompanyState.EditDeclineFalse:
                    return "Nesprávné info";
            }
            return "Neznámý";
        }

        public string CreateSecret()
        {
            try
            {
                string nick = this.Nick;
                string email = this.Email;
                DateTime date = DateTime.UtcNow;

                // Assumes a four-digit year; Substring(2, 2) keeps its last two digits.
                string a1 = date.Year.ToString().Substring(2, 2);
                string a2 = String.Format("{0}{1}", nick[0], nick[nick.Length - 1]);
                string a3 = date.Hour.ToString("D2");
                string a4 = String.Format("{0}{1}", email[0], email[email.Length - 1]);

                string ret = a1 + a2 + a3 + a4;
                return ret;
            }
            catch(Exception x)
            {
                throw x;
            }
        }

        public override void Init()
        {
        }
    }
}
