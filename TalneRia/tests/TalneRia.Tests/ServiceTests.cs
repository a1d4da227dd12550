/*
 * Tests the client services that talk to the in-memory server: the version check against the
 * release list, log entries at each level including long ones split into chunks, and the local log
 * file. It also covers fetching, remembering, checking and updating a user's settings and flags.
 * Tests that log nobody in still read StandIn.Store first, which starts the server and initialises
 * Global.
 */
using TalneRia.Model;
using TalneRia.Models;
using Xunit;

namespace TalneRia.Tests
{
    /// <summary>
    /// The version check, logging, settings and flags, against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class ServiceTests
    {
        [Fact]
        public async Task VersionCheck_FindsTheRunningBuildUpToDate()
        {
            _ = StandIn.Store;
            // CheckNewVersion gives 0 when the server's latest release for this app and its
            // specifics is the running build; LatestVersion then holds that release.
            Assert.Equal(0, await Global.Datap.VersionModule.CheckNewVersion());
            Assert.Equal((int)Config.AppId.ValnoVio, Global.Datap.VersionModule.LatestVersion.AppId);
            Assert.True(Global.Datap.VersionModule.LatestVersion.Specifics.Defined);
        }

        [Fact]
        public async Task Logging_SendsLevelsAndChunksLongMessages()
        {
            _ = StandIn.Store;
            // log/test answers '<count> log entries, last [level] message', so its first word is
            // the count of entries.
            int Count(string test) => int.Parse(test.Split(' ')[0]);
            var before = Count(await Global.LogTest());
            var debug = (await Global.Ctrls.Log.Log(Log.LogLevel.Debug, "ahoj {x} & #1")).GetAs<LogModel>();
            Assert.Equal("ahoj {x} & #1", debug.Message);
            var error = (await Global.Ctrls.Log.Log(Log.LogLevel.Error, "pád")).GetAs<LogModel>();
            // The Error level puts '!ERR: ' before the text, and the server stores and echoes the
            // message with that prefix.
            Assert.Equal("!ERR: pád", error.Message);

            // 4065 characters of text go in one request; more make chunks, the level prefix counted.
            var whole = await Global.Ctrls.Log.Log(Log.LogLevel.Debug, new string('a', 4065));
            Assert.Equal(4065, whole.GetAs<LogModel>().Message.Length);
            // The 4066 characters plus the level prefix make two chunks. With the three earlier
            // calls the count rises by 5, and the last entry, chunk 02/02 after an eight-character
            // word, holds the remaining 9 'b'.
            var chunked = (await Global.Ctrls.Log.Log(Log.LogLevel.Fatal, new string('b', 4066))).GetAs<Retval>();
            Assert.Equal("Chunked message sent", chunked.Message);
            var test = await Global.LogTest();
            Assert.Equal(before + 5, Count(test));
            Assert.Matches(@"\[fatal\] \w{8} 02/02 b{9}$", test);
        }

        [Fact]
        public async Task LogIt_WritesTheLocalLogAndTheServer()
        {
            _ = StandIn.Store;
            // Log.Debug formats its arguments, writes a line to today's file under
            // HOME/.config/ValnoVio/Logs (StandIn sets HOME) and sends the same text to the
            // server.
            await Log.Debug("Přihlášení {0}", 42);
            var file = Path.Combine(StandIn.Home, ".config", "ValnoVio", "Logs", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Assert.Matches(@"\| \[DBG\] \| Přihlášení 42", File.ReadAllText(file));
            Assert.EndsWith("Přihlášení 42", await Global.LogTest());
        }

        [Fact]
        public async Task Settings_FetchRememberCheckAndUpdate()
        {
            var user = await StandIn.LoginApprovedCompany();
            // FetchSettings sends the device's GPS position, which the server stores as
            // LastLocation and sends back.
            await Global.Datap.UserData.FetchSettings();
            Assert.Equal(user.Id, Global.Settings.Basics.Uid);
            Assert.Equal(Global.Datap.GpsModule.Latitude, Global.Settings.LastLocation.Latitude);

            var device = Guid.NewGuid().ToString("N");
            // RememberMe saves this device id as the primary device, so the settings can be found
            // later by the device alone.
            await Global.Datap.UserData.RememberMe(device);
            Assert.Equal(device, Global.Settings.Basics.PrimaryDevice);

            Global.UniqueId = device;
            // Logoff clears Settings. CheckSettings then finds them again through Global.UniqueId,
            // set just above to the remembered device, with no user logged in.
            Global.Logoff();
            Assert.Null(Global.Settings);
            await Global.Datap.UserData.CheckSettings();
            Assert.Equal(user.Id, Global.Settings.Basics.Uid);

            Global.Login(user);
            await Global.Datap.UserData.FetchSettings();
            var changed = Global.Settings;
            changed.Parameters.JobRadius = 120;
            changed.Flags.NewAd = 0;
            // The server replaces all six values and the device on every update, so the remembered
            // device has to come back along with the new radius and flag.
            await Global.Datap.UserData.UpdateSettings(changed);
            await Global.Datap.UserData.FetchSettings();
            Assert.Equal((120, 0, device), (Global.Settings.Parameters.JobRadius, Global.Settings.Flags.NewAd, Global.Settings.Basics.PrimaryDevice));
        }

        [Fact]
        public async Task Flags_FetchAndUpdate()
        {
            await StandIn.LoginApprovedCompany();
            // A new company starts with zero flags. Activated and ReadLastEula follow Visited and
            // LastEula once these are set to 1 and saved.
            await Global.Datap.UserData.FetchFlags();
            Assert.False(Global.Flags.Activated);
            Global.Flags.Visited = 1;
            Global.Flags.LastEula = 1;
            await Global.Datap.UserData.UpdateFlags();
            await Global.Datap.UserData.FetchFlags();
            Assert.True(Global.Flags.Activated);
            Assert.True(Global.Flags.ReadLastEula);
        }
    }
}
