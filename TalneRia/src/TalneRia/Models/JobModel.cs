/*
 * Job offers parsed from a Jobs element and prepared for display. InitTileDetail turns the publish
 * date and validity days into date strings and sets State, which JobStateToString reads.
 * ListItemInit fetches the publishing company by Cid and places it through its region or province.
 * It then measures the distance from the device's GPS position and builds location and
 * license-requirement text. It clears IsValid when the company or place cannot be resolved or the
 * distance exceeds max_dist. ViewDetailInit runs the same steps with no distance limit.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TalneRia.Model.Base;
using TalneRia.Model;
using TalneRia.Data;
using System.Threading.Tasks;
using static TalneRia.Data.World;

namespace TalneRia.Models
{
    [Serializable]
    [XmlRoot("Jobs")]
    public class JobsList : EntityModelList
    {
        [XmlElement("Job")]
        public List<JobModel> Jobs;
        public override List<EntityModel> GetMembers()
        {
            return ConvertMembers<JobModel>(Jobs);
        }
    }

    [Serializable]
    [XmlRoot("Job")]
    public class JobModel : EntityModel
    {
        [XmlElement("compid")]
        public string Cid { get; set; }

        [XmlElement("days")]
        public int Days { get; set; }

        [XmlElement("published")]
        public string Published { get; set; }

        [XmlElement("state")]
        public int StateInt { get; set; }

        [XmlElement("title")]
        public string Title { get; set; }

        [XmlElement("bio")]
        public string Desc { get; set; }

        [XmlElement("place")]
        public string Place { get; set; }

        [XmlElement("pcount")]
        public int PublishedCount { get; set; }

        [XmlElement("acount")]
        public int ActiveCount { get; set; }

        /// <summary>
        /// License flags b to e and the professional card flag; 1 means required, and each set flag
        /// becomes one entry in Labels.
        /// </summary>
        [XmlElement("b")]
        public int LicB { get; set; }

        [XmlElement("c")]
        public int LicC { get; set; }

        [XmlElement("d")]
        public int LicD { get; set; }

        [XmlElement("e")]
        public int LicE { get; set; }

        [XmlElement("prof")]
        public int Prof { get; set; }

        //data not from server:
        public string PublishDate;
        public string ValidDate;
        /// <summary>
        /// Set only by InitTileDetail, so JobStateToString gives meaningful text only after that
        /// call.
        /// </summary>
        public JobState State;
        public string HowFar { get; set; }
        public string CompanyName { get; set; }
        public string Location { get; set; }
        public string CompanyLocation { get; set; }
        public string Labels { get; set; }
        /// <summary>
        /// Raw distance behind the HowFar text, compared with max_dist.
        /// </summary>
        public float HowFarFl;

        //-------------

        public void InitTileDetail()
        {
            try
            {
                State = (JobState)StateInt;
                // Parsed in the current culture; a failure is logged by the catch, leaving State
                // set but PublishDate and ValidDate unset.
                DateTime published = DateTime.Parse(Published);
                PublishDate = published.ToString("dd. MM. yyyy");
                // Validity ends Days after publication, e.g. Days 30 adds thirty days to the
                // published date.
                ValidDate = published.AddDays(Days).ToString("dd. MM. yyyy");
            }
            catch(Exception exc)
            {
                ErrorHandle.Exception(exc, this, "InitTileDetail");
            }
        }

        /// <summary>
        /// Starts true, and in this class only ListItemInit clears it, so check it after awaiting
        /// that method.
        /// </summary>
        public bool IsValid = true;

        public async Task ListItemInit(float max_dist)
        {
            // A null or Retval reply means the company could not be loaded, and the job is marked
            // invalid without filling any display fields.
            ComModel cm = await Global.Ctrls.User.GetById(Cid, true);
            if(cm == null)
            {
                IsValid = false;
                return;
            }

            if(ComModel.IsRetval(cm))
            {
                IsValid = false;
                return;
            }

            // Any other non-Retval model here throws InvalidCastException, which is not caught.
            UserModel comp = (UserModel)cm;

            CompanyName = comp.Nick;
            // Region is appended only when present, giving e.g. "Místo: Province, okres Region".
            CompanyLocation = string.Format("Místo: {0}{1}", comp.Province, string.IsNullOrEmpty(comp.Region) ? "" : ", okres " + comp.Region);
            Location = string.Format("Místo výkonu: {0}", Place);
            double curLat = Global.Datap.GpsModule.Latitude;
            double curLon = Global.Datap.GpsModule.Longitude;
            Gps gps = new Gps(curLat, curLon);
            // Coordinates come from the region when it is set, otherwise from the province; an
            // unknown name invalidates the job.
            GpsRecord rec = Country.GetByName("Česká republika", string.IsNullOrEmpty(comp.Region) ? comp.Province : comp.Region);
            if(rec == null)
            {
                IsValid = false;
                return;
            }
            HowFarFl = (float)Module.Module.Gps.CalculateDistance(gps.Latitude, gps.Longitude, rec.Coords.Latitude, rec.Coords.Longitude);
            // Exceeding the limit only clears IsValid; the method goes on and still fills HowFar
            // and Labels.
            if(HowFarFl > max_dist)
            {
                IsValid = false;
            }
            // One decimal in the current culture, e.g. 12.345 gives "12.3 km" or "12,3 km".
            HowFar = string.Format("{0:0.0} km", HowFarFl);
            Labels = "";
            List<string> labs = new List<string>();

            if (LicB == 1)
            {
                labs.Add("řp. B");
            }
            if (LicC == 1)
            {
                labs.Add("řp. C");
            }
            if (LicD == 1)
            {
                labs.Add("řp. D");
            }
            if (LicE == 1)
            {
                labs.Add("řp. E");
            }
            if (Prof == 1)
            {
                labs.Add("Profesní průkaz");
            }
            // Entries are joined with commas after the prefix, e.g. LicB and Prof give "Podmínky:
            // řp. B, Profesní průkaz"; with no flags Labels stays empty.
            if(labs.Count > 0)
            {
                Labels = "Podmínky: ";
                Labels += labs[0];
                for (int i = 1; i < labs.Count; ++i)
                {
                    Labels += string.Format(", {0}", labs[i]);
                }
            }
        }

        /// <summary>
        /// async void: callers cannot await it, so the fields fill in after it returns, and
        /// int.MaxValue keeps any distance below that value from clearing IsValid.
        /// </summary>
        public async void ViewDetailInit()
        {
            await ListItemInit(int.MaxValue);
        }

        public override void Init()
        {
        }

        public string JobStateToString()
        {
            // Values outside the four listed states fall through to "Neznámý".
            switch(State)
            {
                case JobState.Approved:
                    return "Vystaveno";

                case JobState.Declined:
                    return "Odmítnuto";

                case JobState.Expired:
                    return "Expirace";

                case JobState.Waiting:
                    return "Čeká";

                default:
                    return "Neznámý";
            }
        }

        /// <summary>
        /// Carries the same license and professional-card elements as JobModel, under the same
        /// names, without the rest of the job.
        /// </summary>
        public class JobExt
        {
            [XmlElement("b")]
            public int LicB { get; set; }

            [XmlElement("c")]
            public int LicC { get; set; }

            [XmlElement("d")]
            public int LicD { get; set; }

            [XmlElement("e")]
            public int LicE { get; set; }

            [XmlElement("prof")]
            public int Prof { get; set; }
        }
    }
}
