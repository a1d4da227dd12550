using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRia.Controller.Base;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    /// <summary>
    /// What a company paid for. type goes out as the enum's integer value.
    /// </summary>
    public class SubscriptionController : Base.Controller
    {
        public SubscriptionController(string module) : base(module) { }

        /// <summary>
        /// The subscription of one model (e.g. a job) of the user, in Days.
        /// </summary>
        public async Task<ComModel> Detail(string MyId, string ModelId, EntityType Type)
        {
            var resp = await SendGet("detail", new string[] {
                "uid", MyId, "mid", ModelId, "type", $"{(int)Type}"
            });
            return ComModel.ParseResponseObject<SubscriptionModel>(resp);
        }

        /// <summary>
        /// The remaining days of the user's subscriptions of that type, in RemainingDays.
        /// </summary>
        public async Task<ComModel> GetSum(string uid, EntityType type)
        {
            var resp = await SendGet("sum", new string[] {
                "uid", uid, "type", $"{(int)type}"
            });
            return ComModel.ParseResponseObject<SubscriptionModel>(resp);
        }
    }
}
