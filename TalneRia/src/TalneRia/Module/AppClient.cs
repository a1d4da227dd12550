using TalneRia.Config;
using System.Threading.Tasks;

namespace TalneRia.Module
{
    /// <summary>
    /// Base for the HTTP clients. LastRequest, LastResponse and ConnectionError are static, so
    /// every instance shares them.
    /// </summary>
    public abstract class AppClient
    {
        public static readonly string WEBPAGE = MainConfig.SERVER_ADDRS;
        public static readonly string WEBAPI = WEBPAGE + "/talneria/api/v1";
        public static readonly string ALOHA = WEBAPI + "/log/aloha";
        public static readonly string ALOHA_RESP = "Aloha!";

        public static string LastRequest = "";
        public static string LastResponse = "";

        public static ErrorCode ConnectionError = ErrorCode.ERR_NOT_NOERR_DEFLT;

        public abstract Task TestConnection();
        public bool IsCon()
        {
            // Waits for the test on the thread pool, so a caller on a UI thread cannot deadlock on
            // its own synchronization context.
            Task.Run(TestConnection).GetAwaiter().GetResult();
            return ConnectionError == ErrorCode.ERR_NOT_NOERR_DEFLT;
        }
        public abstract Task<string> GetAsync(string url);
        public string GetImageUrl(string db_path)
        {
            // db_path is appended after "/files/" as given.
            return WEBPAGE + "/files/" + db_path;
        }
        public abstract Task<string> UploadImage(string module, string function, string filename, string dirpath, byte[] data, params string[] pars);
        public abstract Task<string> DownloadImage(string url);
        /// <summary>
        /// pars are name and value pairs, so their count must be even. E.g.
        /// ("user","get","id","5","lang","cs") gives WEBAPI/user/get?id=5&amp;lang=cs. Values are
        /// URL-encoded, so "Praha &amp; okolí" arrives whole; a null value is sent empty.
        /// </summary>
        public string PrepareUrl(string module, string function, params string[] pars)
        {
            string pars_str = string.Empty;
            for (int i = 0; i < pars.Length; i += 2)
            {
                pars_str += string.Format("{0}={1}", pars[i], System.Uri.EscapeDataString(pars[i + 1] ?? ""));
                if (i + 1 < pars.Length - 1)
                {
                    pars_str += "&";
                }
            }

            string url = string.Format("{0}/{1}/{2}", WEBAPI, module, function);
            if (pars_str.Length > 0)
            {
                url += "?";
                url += pars_str;
            }

            return url;
        }
    }
}
