/*
 * Sends job requests to the remote module through the inherited SendGet and parses each reply with
 * ComModel.ParseResponseObject. The reply becomes a JobModel for a single job or for stats, a
 * JobsList for lists, and a Retval for deletion. Add and Update send the same JobModel.JobExt
 * fields, so a change to that type has to be reflected in both.
 */
using TalneRia.Models;
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Controller.Base;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    public class JobController : Base.Controller
    {
        public JobController(string module) : base(module) { }

        /// <summary>
        /// The company id and the duration in days go with the new job. LicB, LicC, LicD, LicE and
        /// Prof from extj are sent under b, c, d, e and prof as their interpolated string form.
        /// </summary>
        public async Task<ComModel> Add(string compid, int days, string title, string bio, string place, JobModel.JobExt extj)
        {
            var resp = await SendGet("add", new string[] {
                "compid", compid, "days", days.ToString(), "title", title, "bio", bio, "place", place,
                "b", $"{extj.LicB}", "c", $"{extj.LicC}", "d", $"{extj.LicD}", "e", $"{extj.LicE}", "prof", $"{extj.Prof}"
            });
            return ComModel.ParseResponseObject<JobModel>(resp);
        }
        /// <summary>
        /// Identifies the job by jid and sends no days, so the duration given to Add is not part of
        /// an update.
        /// </summary>
        public async Task<ComModel> Update(string jid, string compid, string title, string bio, string place, JobModel.JobExt extj)
        {
            var resp = await SendGet("update", new string[] {
                "jid", jid, "compid", compid, "title", title, "bio", bio, "place", place,
                "b", $"{extj.LicB}", "c", $"{extj.LicC}", "d", $"{extj.LicD}", "e", $"{extj.LicE}", "prof", $"{extj.Prof}"
            });
            return ComModel.ParseResponseObject<JobModel>(resp);
        }
        /// <summary>
        /// The parsed reply is turned into a Retval with AsRetval, so callers receive a status
        /// rather than a job model.
        /// </summary>
        public async Task<Retval> Delete(string jid, string uid)
        {
            var resp = await SendGet("delete", new string[] {
                "jid", jid, "uid", uid
            });
            return ComModel.ParseResponseObject<Retval>(resp).AsRetval();
        }
        public async Task<ComModel> Stats(string uid)
        {
            var resp = await SendGet("stats", new string[] {
                "uid", uid
            });
            return ComModel.ParseResponseObject<JobModel>(resp);
        }

        public async Task<ComModel> MyList(string uid)
        {
            Parameters pars = new Parameters();
            pars.Add("uid", uid);
            var resp = await SendGet("list", pars.ToArray());
            return ComModel.ParseResponseObject<JobsList>(resp);
        }
        public async Task<ComModel> GetById(string id)
        {
            var resp = await SendGet("detail", new string[] {
                "jid", id
            });
            return ComModel.ParseResponseObject<JobModel>(resp);
        }
        public async Task<ComModel> GetList()
        {
            var resp = await SendGet("validjobs");
            return ComModel.ParseResponseObject<JobsList>(resp);
        }
    }
}
