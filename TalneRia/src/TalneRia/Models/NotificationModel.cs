/*
 * Holds one notification read from XML and turns its text fields into typed values. InitListItem
 * only parses state, type and creation time for a list row. InitDetail also splits the "Pars" text
 * into key/value pairs, uses them to fetch the related user, ad and job through Global.Ctrls, and
 * copies the token. The Process steps run in a fixed order and share UserOfInterest and UserId, so
 * a later owner or company entry replaces a user found from proposer.
 */
using TalneRia.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalneRia.Models
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("Notification")]
    public class NotificationModel : Model.Base.EntityModel
    {
        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id { get; set; }
        [System.Xml.Serialization.XmlElement("Created")]
        public string Created { get; set; }
        [System.Xml.Serialization.XmlElement("Title")]
        public string Title { get; set; }
        [System.Xml.Serialization.XmlElement("Message")]
        public string Message { get; set; }
        [System.Xml.Serialization.XmlElement("Type")]
        public string TypeText { get; set; }
        [System.Xml.Serialization.XmlElement("State")]
        public string StateText { get; set; }
        [System.Xml.Serialization.XmlElement("Pars")]
        public string ParsString { get; set; }
        [System.Xml.Serialization.XmlElement("Uid")]
        public string Uid { get; set; }

        /// <summary>
        /// Derived by Init from the XML text fields; these carry no XmlIgnore, so the serializer
        /// also treats them as elements.
        /// </summary>
        public NotificationState NotifState;
        public NotificationType NotifType;
        public DateTime CreateTime;

        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, string> Parameters;

        [System.Xml.Serialization.XmlIgnore]
        public string ShowType { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public string ShowTitle { get; set; }

        public UserModel UserOfInterest { get; set; }

        public string UserId { get; set; }

        public AdModel AdOfInterest { get; set; }

        public string AdId { get; set; }

        public string Token { get; set; }

        public JobModel JobOfInterest { get; set; }

        /// <summary>
        /// Prepares a list row: runs Init, then prefixes Title with the creation time in bracketed
        /// "dd. MM. yyyy, HH:mm:ss" form. Unlike InitDetail, it does not catch exceptions from
        /// Init, such as an unparsable Created.
        /// </summary>
        public void InitListItem()
        {
            Init();

            this.ShowTitle = $"[{this.CreateTime.ToString("dd. MM. yyyy, HH:mm:ss")}] {this.Title}";
        }

        /// <summary>
        /// Parses the parameters, runs Init, then resolves each known key. Any exception from
        /// parsing, Init or a lookup goes to ErrorHandle.Exception and stops the remaining steps.
        /// </summary>
        public async Task InitDetail()
        {
            try
            {
                this.Parameters = new Dictionary<string, string>();
                // A null ParsString throws here and ends in the catch below.
                if (ParsString.Length > 0)
                {
                    // Pars is a flat "key;value;key;value" list: "ad;12;token;x;" splits into five
                    // items, the trailing empty one is skipped, and the result is {ad: 12, token:
                    // x}.
                    var pars = this.ParsString.Split(new char[] { ';' });

                    for (var i = 0; i < pars.Length; i += 2)
                    {
                        if (!string.IsNullOrEmpty(pars[i]))
                        {
                            // An odd count ending in a non-empty key puts pars[i + 1] out of
                            // range, and a repeated key makes Add throw; both land in the catch,
                            // and later pairs are dropped.
                            this.Parameters.Add(pars[i], pars[i + 1]);
                        }
                    }
                }
                this.Init();

                // Each Process step returns 0 when it set its value and 1 when the key was missing
                // or nothing was found.
                var cnt = 0;

                cnt += await this.ProcessProposer();
                cnt += await this.ProcessAd();
                cnt += ProcessToken();
                cnt += await this.ProcessOwner();
                cnt += await this.ProcessCompany();
                cnt += await this.ProcessJob();
            }
            catch (Exception x)
            {
                ErrorHandle.Exception(x, this, "InitDetail");
            }
        }

        /// <summary>
        /// Looks up the user named by "proposer". Once the key exists, the previous user is
        /// cleared, so an empty id or a failed lookup leaves both properties null.
        /// </summary>
        private async Task<int> ProcessProposer()
        {
            if (!this.Parameters.ContainsKey("proposer"))
            {
                return 1;
            }

            this.UserOfInterest = null;
            this.UserId = null;

            string id = this.Parameters["proposer"];
            if (String.IsNullOrEmpty(id))
            {
                return 1;
            }

            UserModel item = (await Global.Ctrls.User.GetById(id, false)).GetAs<UserModel>();
            if (item == null)
            {
                return 1;
            }

            this.UserOfInterest = item;
            this.UserId = item.Id;

            return 0;
        }

        /// <summary>
        /// Follows the same pattern as ProcessProposer for the "ad" key, filling AdOfInterest and
        /// AdId from the fetched ad.
        /// </summary>
        private async Task<int> ProcessAd()
        {
            if (!this.Parameters.ContainsKey("ad"))
            {
                return 1;
            }

            this.AdOfInterest = null;
            this.AdId = null;

            string id = this.Parameters["ad"];
            if (String.IsNullOrEmpty(id))
            {
                return 1;
            }

            AdModel item = (await Global.Ctrls.Ad.GetById(id)).GetAs<AdModel>();
            if (item == null)
            {
                return 1;
            }

            this.AdOfInterest = item;
            this.AdId = item.Id;

            return 0;
        }

        /// <summary>
        /// Resolves the "job" key into JobOfInterest and stores the job's id in AdId, the property
        /// ProcessAd fills. Because it runs last, it replaces the ad's id whenever the key is
        /// present.
        /// </summary>
        private async Task<int> ProcessJob()
        {
            if (!this.Parameters.ContainsKey("job"))
            {
                return 1;
            }

            this.JobOfInterest = null;
            this.AdId = null;

            string id = this.Parameters["job"];
            if (String.IsNullOrEmpty(id))
            {
                return 1;
            }

            JobModel item = (await Global.Ctrls.Jobs.GetById(id)).GetAs<JobModel>();
            if (item == null)
            {
                return 1;
            }

            this.JobOfInterest = item;
            this.AdId = item.Id;

            return 0;
        }

        /// <summary>
        /// Copies the "token" value as it is, empty or not, with no lookup.
        /// </summary>
        private int ProcessToken()
        {
            if (!this.Parameters.ContainsKey("token"))
            {
                return 1;
            }

            this.Token = this.Parameters["token"];


            return 0;
        }

        /// <summary>
        /// Runs after ProcessProposer and, when "owner" is present, first clears any user that step
        /// set.
        /// </summary>
        private async Task<int> ProcessOwner()
        {
            if (!this.Parameters.ContainsKey("owner"))
            {
                return 1;
            }

            this.UserOfInterest = null;
            this.UserId = null;

            string id = this.Parameters["owner"];
            if (String.IsNullOrEmpty(id))
            {
                return 1;
            }

            UserModel item = (await Global.Ctrls.User.GetById(id, false)).GetAs<UserModel>();
            if (item == null)
            {
                return 1;
            }

            this.UserOfInterest = item;
            this.UserId = item.Id;

            return 0;
        }

        /// <summary>
        /// The last of the user lookups: a "company" key clears and replaces whatever proposer or
        /// owner produced, reading the entry through the same user controller.
        /// </summary>
        private async Task<int> ProcessCompany()
        {
            if (!this.Parameters.ContainsKey("company"))
            {
                return 1;
            }

            this.UserOfInterest = null;
            this.UserId = null;

            string id = this.Parameters["company"];
            if (String.IsNullOrEmpty(id))
            {
                return 1;
            }

            UserModel item = (await Global.Ctrls.User.GetById(id, false)).GetAs<UserModel>();
            if (item == null)
            {
                return 1;
            }

            this.UserOfInterest = item;
            this.UserId = item.Id;

            return 0;
        }

        /// <summary>
        /// Maps the parsed type to a Czech label for ShowType; General and any value not listed
        /// share the unknown-type label.
        /// </summary>
        private string TypeToShow()
        {
            switch (this.NotifType)
            {
                case NotificationType.DealConfirm:
                    return "Přijetí";
                case NotificationType.DealDecline:
                    return "Odmítnutí";
                case NotificationType.DealPropose:
                    return "Nabídka";
                case NotificationType.NewAd:
                    return "Inzerce";
                case NotificationType.NewCompany:
                    return "Firmy";
                case NotificationType.NewJob:
                    return "Práce";
                case NotificationType.General:
                default:
                    return "Neznámý typ oznámení";
            }
        }

        public override void Init()
        {
            // Missing or unrecognised text falls back to Unknown and General. DateTime.Parse uses
            // the current culture and throws on a null or unreadable Created.
            this.NotifState = Utils.Enum.ParseEnum<NotificationState>(StateText, NotificationState.Unknown, true);
            this.NotifType = Utils.Enum.ParseEnum<NotificationType>(TypeText, NotificationType.General, true);
            this.CreateTime = DateTime.Parse(Created);
            this.ShowType = this.TypeToShow();
        }
    }
}
