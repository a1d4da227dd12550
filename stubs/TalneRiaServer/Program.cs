// Stand-in for the marketplace server that TalneRia calls, which can't be had here. It answers
// every call of the API (shared/api.md) from data it keeps in memory, and version releases from
// releases.csv beside it.
// Usage: TalneRiaServer [url]   (default http://127.0.0.1:5080, the client's default address)

namespace TalneRiaServer
{
    public static class Program
    {
        public const string DEFAULT_URL = "http://127.0.0.1:5080";

        public static async Task Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : DEFAULT_URL;
            var app = Server.Create(url, new Store(Path.Combine(AppContext.BaseDirectory, "releases.csv")));
            Console.WriteLine("TalneRia server stand-in on " + url);
            await app.RunAsync();
        }
    }
}
