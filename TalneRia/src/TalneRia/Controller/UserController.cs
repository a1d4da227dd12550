using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRia.Controller.Base;
using System.Threading.Tasks;

namespace TalneRia.Controller
{
    /// <summary>
    /// User endpoints. company goes out as 1 or 0.
    /// </summary>
    public class UserController : Base.Controller
    {
        public UserController(string module) : base(module) { }

        public async Task<ComModel> GetById(string id, bool company)
        {
            var resp = await SendGet("detail", "id", id, "company", company ? "1" : "0");
            return ComModel.ParseResponseObject<UserModel>(resp);
        }

        /// <summary>
        /// The counts of registered users and companies, in UserCount and CompanyCount.
        /// </summary>
        public async Task<ComModel> GetStats()
        {
            var resp = await SendGet("stats");
            return ComModel.ParseResponseObject<UserModel>(resp);
        }

        public async Task<ComModel> Register(string nick, string email, string pass, bool company)
        {
            var resp = await SendGet("register", new string[] {
                "nick", nick, "email", email, "pass", pass, "company", company ? "1" : "0"
            });
            return ComModel.ParseResponseObject<UserModel>(resp);
        }

        public async Task<ComModel> Login(string email, string pass, bool company)
        {
            var resp = await SendGet("login", new string[] {
                "email", email, "pass", pass, "company", company ? "1" : "0"
            });
            return ComModel.ParseResponseObject<UserModel>(resp);
        }

        public async Task<ComModel> ResetPass(string email)
        {
            var resp = await SendGet("resetpass", "email", email);
            return ComModel.ParseResponseObject<Retval>(resp);
        }

        /// <summary>
        /// Uploads the file at path as the profile picture of uid. A reply that is no Retval, such
        /// as the client's size-limit text, comes back as an Error Retval holding that text.
        /// </summary>
        public async Task<Retval> UserImage(string path, string uid)
        {
            var file = new Utils.FileOps.FileInfo() { Fullpath = path, Data = System.IO.File.ReadAllBytes(path) };
            file.Init();
            var resp = await Global.Datap.UploadImage(Module, "image", file.Filename, $"user/{uid}", file.Data, new string[] {
                "id", uid, "uid", uid
            });
            return ComModel.ParseResponseObject<Retval>(resp).AsRetval();
        }
    }
}
