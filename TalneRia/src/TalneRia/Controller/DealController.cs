/*
 * Asks the remote module whether a deal of a given type exists between a taker and a placer,
 * sending them as tookby and placedby. The reply is parsed as a DealModel.
 */
using System.Threading.Tasks;
using TalneRia.Models;
using TalneRia.Model.Base;
using TalneRia.Controller.Base;

namespace TalneRia.Controller
{
    public class DealController : Base.Controller
    {
        public DealController(string module) : base(module) { }

        public async Task<ComModel> Exists(string tooker, string placer, string type)
        {
            var resp = await SendGet("exists", new string[] {
                "tookby", tooker, "placedby", placer, "type", type
            });
            return ComModel.ParseResponseObject<DealModel>(resp);
        }
    }
}
