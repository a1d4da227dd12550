/*
 * Reads and updates the user's settings through the server module given at construction. Each call
 * parses the reply with ComModel.ParseResponseObject, expecting a SettingsModel.
 */
using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRia.Controller.Base;
using System.Globalization;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    public class SettingsController : Base.Controller
    {
        public SettingsController(string module) : base(module) { }

        /// <summary>
        /// The settings whose primary device is this one (Global.UniqueId).
        /// </summary>
        public async Task<ComModel> GetByDevice()
        {
            // The device goes out as Global.UniqueId, so the reply depends on which machine asks.
            var resp = await SendGet("bydevice", "device", Global.UniqueId);
            return ComModel.ParseResponseObject<SettingsModel>(resp);
        }

        /// <summary>
        /// lat and lng are sent with a dot, whatever the culture, and become the last location.
        /// </summary>
        public async Task<ComModel> Detail(string uid, double lat, double lng)
        {
            // Invariant culture keeps the decimal point a dot. For example, 49.5 goes out as
            // "49.5" even where the current culture would write "49,5".
            var resp = await SendGet("detail", new string[] {
                "uid", uid, "lat", lat.ToString(CultureInfo.InvariantCulture), "lng", lng.ToString(CultureInfo.InvariantCulture)
            });
            return ComModel.ParseResponseObject<SettingsModel>(resp);
        }

        public async Task<ComModel> Update(string uid, SettingsModel newdata)
        {
            // Parameters turns each value into text with ToString, and a null value becomes a null
            // entry after its name.
            Parameters pars = new Parameters();
            pars.Add("uid", uid);
            pars.Add("device", newdata.Basics.PrimaryDevice);
            pars.Add("adradius", newdata.Parameters.AdRadius);
            pars.Add("jobradius", newdata.Parameters.JobRadius);
            pars.Add("compradius", newdata.Parameters.CompRadius);
            pars.Add("newad", newdata.Flags.NewAd);
            pars.Add("newcompany", newdata.Flags.NewCompany);
            pars.Add("newjob", newdata.Flags.NewJob);
            // The array alternates names and values, the layout SendGet passes on to the server.
            var resp = await SendGet("update", pars.ToArray());
            return ComModel.ParseResponseObject<SettingsModel>(resp);
        }
    }
}
