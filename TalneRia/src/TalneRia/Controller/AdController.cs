/*
 * Sends ad requests to a remote module. Each method builds alternating parameter names and values,
 * calls the inherited SendGet with an action name, and parses the raw reply with
 * ComModel.ParseResponseObject into the model it expects. That model is AdsList for range
 * searches, AdModel for single ads, and DealModel for proposals and their confirm or decline. The
 * constructor only passes the module name to the base class, and no state is kept between calls.
 */
using TalneRia.Models;
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Controller.Base;
using System;
using System.Threading.Tasks;
using TalneRia.Module;

namespace TalneRia.Controller
{
    public class AdController : Base.Controller
    {
        public AdController(string module) : base(module) { }

        /// <summary>
        /// Coordinates are formatted with the current culture, and any comma is turned into a dot.
        /// So 50,0755 and 14,4378 under a comma-decimal culture go out as here=50.0755,14.4378. The
        /// radius is multiplied by 1000, so 2.5 is sent as 2500.
        /// </summary>
        public async Task<ComModel> GetList(double lat, double lng, double radius)
        {
            var resp = await SendGet("inrange", new string[] {
                "here", $"{$"{lat}".Replace(",", ".")},{$"{lng}".Replace(",", ".")}",
                "radius", $"{radius * 1000}"
            });
            return ComModel.ParseResponseObject<AdsList>(resp);
        }
        public async Task<ComModel> GetById(string id)
        {
            var resp = await SendGet("detail", "id", $"{id}");
            return ComModel.ParseResponseObject<AdModel>(resp);
        }
        public async Task<ComModel> Add(string a, string b, string uid, string title, DateTime pickup, string price, string desc)
        {
            var resp = await SendGet("add", new string[] {
                "a", a, "b", b, "uid", uid, "title", title, "pickup", $"{Utils.Format.DateToInt(pickup)}", "price", price,
                "desc", desc
            });
            return ComModel.ParseResponseObject<AdModel>(resp);
        }
        /// <summary>
        /// Unlike Add, this identifies the ad by id and sends no uid. In both methods, pickup is
        /// sent as the integer returned by Utils.Format.DateToInt.
        /// </summary>
        public async Task<ComModel> Update(string a, string b, string title, DateTime pickup, string price, string id, string desc)
        {
            var resp = await SendGet("update", new string[] {
                "a", a, "b", b, "title", title, "pickup", $"{Utils.Format.DateToInt(pickup)}", "price", price, "id",
                id, "desc", desc
            });
            return ComModel.ParseResponseObject<AdModel>(resp);
        }

        public async Task<ComModel> Propose(string eid, string by)
        {
            var resp = await SendGet("propose", new string[] {
                "by", by, "eid", eid
            });
            return ComModel.ParseResponseObject<DealModel>(resp);
        }

        public async Task<ComModel> Confirm(string token)
        {
            var resp = await SendGet("confirm", "token", token);
            return ComModel.ParseResponseObject<DealModel>(resp);
        }
        public async Task<ComModel> Decline(string token)
        {
            var resp = await SendGet("decline", "token", token);
            return ComModel.ParseResponseObject<DealModel>(resp);
        }

        public async Task<Retval> Remove(string aid, string token)
        {
            Parameters pars = new Parameters();
            pars.Add("aid", aid);
            pars.Add("token", token);
            var resp = await SendGet("remove", pars.ToArray());
            return ComModel.ParseResponseObject<Retval>(resp).GetAs<Retval>();
        }
    }
}
