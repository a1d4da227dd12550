/*
 * Submits a change request for an entity. The caller's ids, the entity type and the UserModel
 * profile fields below are sent to the module's add action, and the reply is parsed as a
 * ChangeModel.
 */
using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRia.Controller.Base;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    public class ChangeController : Base.Controller
    {
        public ChangeController(string module) : base(module) { }

        public async Task<ComModel> Add(string uid, string eid, EntityType type, UserModel newdata)
        {
            Parameters pars = new Parameters();
            pars.Add("uid", uid);
            pars.Add("eid", eid);
            // The enum is sent as its numeric value, not its name.
            pars.Add("type", $"{(int)type}");
            pars.Add("nick", newdata.Nick);
            pars.Add("bio", newdata.Bio);
            pars.Add("ico", newdata.Ico);
            // The contact fields are renamed on the wire: ContactName becomes contactperson, and
            // the Admin fields use the acontact prefix.
            pars.Add("contactperson", newdata.ContactName);
            pars.Add("contactphone", newdata.ContactPhone);
            pars.Add("contactemail", newdata.ContactEmail);
            pars.Add("acontactperson", newdata.AdminName);
            pars.Add("acontactphone", newdata.AdminPhone);
            pars.Add("acontactemail", newdata.AdminEmail);
            pars.Add("country", newdata.Country);
            pars.Add("province", newdata.Province);
            pars.Add("region", newdata.Region);
            var resp = await SendGet("add", pars.ToArray());
            return ComModel.ParseResponseObject<ChangeModel>(resp);
        }
    }
}
