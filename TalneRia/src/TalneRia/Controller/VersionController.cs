using TalneRia.Config;
using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRia.Controller.Base;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    public class VersionController : Base.Controller
    {
        public VersionController(string module) : base(module) { }

        /// <summary>
        /// The latest release of the app for that platform; app and specs go out packed by
        /// VersionModel.PrepareSpecs.
        /// </summary>
        public async Task<ComModel> Latest(AppId appid, VersionModel.VersionSpecApp app, int specs)
        {
            var resp = await SendGet("latest", new string[] {
                "appid", $"{(int)appid}", "specs", $"{VersionModel.PrepareSpecs((int)app, specs)}"
            });
            return ComModel.ParseResponseObject<VersionModel>(resp);
        }
    }
}
