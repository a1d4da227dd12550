using System;
using System.Threading.Tasks;

namespace TalneRia.Module
{
    /// <summary>
    /// Owns the HTTP client and the data modules. Construction fails when the server is
    /// unreachable.
    /// </summary>
    public class DataProvider
    {
        private AppClient Client;

        public bool ConnectionOk() { return Client.IsCon(); }

        public Module.Gps GpsModule { get; }
        public Module.User UserData { get; }
        public Module.News NewsModule { get; }
        public Module.Version VersionModule { get; }

        public DataProvider(ControlPanel ctrl)
        {
            Client = new Client.WinClient();

            // test connection
            if (!ConnectionOk())
            {
                throw new Exception("Connection error");
            }

            GpsModule = new Module.Gps(this, ctrl);
            UserData = new Module.User(this, ctrl);
            NewsModule = new Module.News(this, ctrl);
            VersionModule = new Module.Version(this, ctrl);
        }

        /// <summary>
        /// Each call overwrites the shared LastRequest and LastResponse, so with concurrent calls
        /// only the latest exchange remains there; each call returns its own response.
        /// </summary>
        public async Task<string> ServerGet(string module, string function, params string[] pars)
        {
            string url = Client.PrepareUrl(module, function, pars);
            AppClient.LastRequest = url;
            string response = await Client.GetAsync(url);
            AppClient.LastResponse = response;
            return response;
        }

        public async Task<string> DownloadImage(string url)
        {
            // this url shall be image url and so it shal allready be prepared
            return await Client.DownloadImage(url);
        }

        public async Task<string> UploadImage(string module, string function, string filename, string dirpath, byte[] image_data, string[] pars)
        {
            return await Client.UploadImage(module, function, filename, dirpath, image_data, pars);
        }
    }
}
