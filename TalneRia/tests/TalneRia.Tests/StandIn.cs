using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using TalneRia.Model.Base;
using TalneRia.Models;
using TalneRiaServer;
using Xunit;

namespace TalneRia.Tests
{
    /// <summary>
    /// Runs the server stand-in on a free loopback port and joins TalneRia to it as ValnoVio does,
    /// through Global.Init. The tests that use it share Global's state, so they run one at a time.
    /// </summary>
    public static class StandIn
    {
        public static readonly string Url;
        public static readonly string Home = Directory.CreateTempSubdirectory("talneria-tests").FullName;
        static readonly Lazy<Store> Started = new Lazy<Store>(Start);

        static StandIn()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
        }

        /// <summary>
        /// Before any test reads MainConfig: the client's server, and a home of the tests' own for
        /// the log files and downloaded pictures.
        /// </summary>
        [ModuleInitializer]
        public static void PointClientAtStandIn()
        {
            Environment.SetEnvironmentVariable("TALNERIA_SERVER", Url);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            // On Windows these folders always exist; elsewhere GetFolderPath answers "" without them.
            Directory.CreateDirectory(Path.Combine(Home, ".config"));
            Directory.CreateDirectory(Path.Combine(Home, "Pictures"));
        }

        public static Store Store => Started.Value;

        static Store Start()
        {
            var store = new Store(Path.Combine(AppContext.BaseDirectory, "releases.csv"));
            Server.Create(Url, store).StartAsync().GetAwaiter().GetResult();
            Global.Init();
            return store;
        }

        public static async Task<UserModel> Register(bool company = true)
        {
            _ = Store;
            var email = $"firma.{Guid.NewGuid():N}@example.cz";
            var reg = await Global.Ctrls.User.Register("Firma " + email.Substring(6, 6), email, "heslo", company);
            return reg.GetAs<UserModel>();
        }

        /// <summary>
        /// A new company, its profile sent (which the stand-in approves at once), logged in as
        /// LoginWindow does.
        /// </summary>
        public static async Task<UserModel> LoginApprovedCompany(string region = "Brno-město")
        {
            var user = await Register();
            var profile = new UserModel { Nick = user.Nick, Country = "Česká republika", Province = "Jihomoravský kraj", Region = region };
            Assert.True((await Global.Ctrls.Change.Add(user.Id, user.Id, EntityType.User, profile)).GetAs<ChangeModel>().Done);
            var login = await Global.Ctrls.User.Login(user.Email, "heslo", true);
            Global.Login(login.GetAs<UserModel>());
            await Global.FetchUser();
            return Global.User;
        }
    }

    [CollectionDefinition("stand-in", DisableParallelization = true)]
    public class StandInCollection { }
}
