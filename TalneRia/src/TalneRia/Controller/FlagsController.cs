/*
 * Reads and writes a user's flags record on the remote module. Both calls are keyed by uid and
 * both parse the reply as a FlagsModel.
 */
using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRia.Controller.Base;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    public class FlagsController : Base.Controller
    {
        public FlagsController(string module) : base(module) { }

        /// <summary>
        /// Only LastEula and Visited are sent, so no other FlagsModel field is part of the update.
        /// </summary>
        public async Task<ComModel> Update(string uid, FlagsModel newdata)
        {
            Parameters pars = new Parameters();
            pars.Add("uid", uid);
            pars.Add("lasteula", newdata.LastEula);
            pars.Add("visited", newdata.Visited);
            var resp = await SendGet("update", pars.ToArray());
            return ComModel.ParseResponseObject<FlagsModel>(resp);
        }
        public async Task<ComModel> Get(string uid)
        {
            Parameters pars = new Parameters();
            pars.Add("uid", uid);
            var resp = await SendGet("detail", pars.ToArray());
            return ComModel.ParseResponseObject<FlagsModel>(resp);
        }
    }
}
