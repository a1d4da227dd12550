using System.IO;
using System.Net.Http;

namespace CalvaVo.Utils
{
    public static class Network
    {
        private static readonly HttpClient Client = new HttpClient();

        // returns the body of the answer as text
        public static string DownloadStringFromUrl(string url)
        {
            return Client.GetStringAsync(url).GetAwaiter().GetResult();
        }

        // saves the body of the answer to path
        public static void DownloadFileFromUrl(string url, string path)
        {
            File.WriteAllBytes(path, Client.GetByteArrayAsync(url).GetAwaiter().GetResult());
        }
    }
}
