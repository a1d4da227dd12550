/*
 * Exercises the account calls through Global.Ctrls and Global against the server at StandIn.Url:
 * connecting, the registered counts, registration, login, password reset, profile changes and the
 * profile picture. xUnit runs the tests of one collection one after another, which keeps them from
 * overlapping on the shared Global state.
 */
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Models;
using Xunit;

namespace TalneRia.Tests
{
    /// <summary>
    /// The start and the account jobs of LoginWindow and the dashboard, against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class AccountTests
    {
        [Fact]
        public async Task Connecting_GlobalInitReachesTheServer()
        {
            // The value is discarded; only the act of reading StandIn.Store matters here.
            _ = StandIn.Store;
            Assert.True(Global.Datap.ConnectionOk());
            // A slash is added to both sides, so the check holds whether WEBAPI equals the prefix
            // without its trailing slash or extends below it.
            Assert.StartsWith(StandIn.Url + "/talneria/api/v1/", Module.AppClient.WEBAPI + "/");
            Assert.NotEmpty(Global.Assembly.Info.FullVersion());
            // Assert.Matches treats "log entries" as a pattern to find anywhere in the reply.
            Assert.Matches("log entries", await Global.LogTest());
        }

        [Fact]
        public async Task RegisteredCounts_CountCompaniesAndUsers()
        {
            _ = StandIn.Store;
            // The counts are compared before and after rather than as absolute numbers, since
            // other tests in the run also register accounts.
            var before = (await Global.Ctrls.User.GetStats()).GetAs<UserModel>();
            await StandIn.Register(company: true);
            await StandIn.Register(company: false);
            var after = (await Global.Ctrls.User.GetStats()).GetAs<UserModel>();
            Assert.Equal(before.CompanyCount + 1, after.CompanyCount);
            Assert.Equal(before.UserCount + 1, after.UserCount);
        }

        [Fact]
        public async Task Register_MakesACompanyAwaitingItsProfile_AndRefusesAUsedEmail()
        {
            // The account comes back as a company whose profile still awaits editing; the last
            // check shows the text of that state.
            var user = await StandIn.Register();
            Assert.True(user.IsCompany);
            Assert.Equal(CompanyState.EditAwaited, user.CpState);
            Assert.Equal("Nutná editace", user.CpStateToString());

            // Registering the same email again returns a Retval of type Fail instead of a user.
            var again = await Global.Ctrls.User.Register("Jiná", user.Email, "jine", true);
            Assert.True(again.IsRetval());
            Assert.Equal((int)RetvalType.Fail, again.AsRetval().Rettype);
            // A refusal is no failed request: LoginWindow shows it through Ui.ShowMessage.
            Assert.True(again.AsRetval().IsOk());
        }

        [Fact]
        public async Task Login_ChecksThePassword_AndGlobalKeepsTheUser()
        {
            var user = await StandIn.Register();
            // A wrong password gives a Fail Retval, while heslo, the password this login succeeds
            // with, gives the user.
            var wrong = await Global.Ctrls.User.Login(user.Email, "spatne", true);
            Assert.Equal((int)RetvalType.Fail, wrong.AsRetval().Rettype);

            var login = await Global.Ctrls.User.Login(user.Email, "heslo", true);
            // Global.Login keeps the user, after which IsMyId matches the id both as text and as
            // its integer value.
            Global.Login(login.GetAs<UserModel>());
            Assert.True(Global.IsLogged);
            Assert.True(Global.IsCompany);
            Assert.True(Global.IsMyId(user.Id));
            Assert.True(Global.IsMyId(int.Parse(user.Id)));

            Global.Logoff();
            Assert.False(Global.IsLogged);
        }

        [Fact]
        public async Task ResetPass_AnswersForAKnownEmailOnly()
        {
            var user = await StandIn.Register();
            var known = (await Global.Ctrls.User.ResetPass(user.Email)).AsRetval();
            // A known email gets an Info reply that names it, and an unknown one gets Fail.
            Assert.Equal((int)RetvalType.Info, known.Rettype);
            Assert.Contains(user.Email, known.Message);
            Assert.Equal((int)RetvalType.Fail, (await Global.Ctrls.User.ResetPass("nikdo@example.cz")).AsRetval().Rettype);
        }

        [Fact]
        public async Task ProfileChange_IsSentWholeAndApproved()
        {
            // Nick and Bio carry &, # and %, so the checks after FetchUser show that these
            // characters reach the server and come back unchanged.
            var user = await StandIn.LoginApprovedCompany();
            var profile = new UserModel
            {
                Nick = "Doprava & syn, s.r.o.", Bio = "Kamiony #1, 100% spolehlivost", Ico = "12345678",
                ContactName = "Jan Novák", ContactPhone = "+420 777 123 456", ContactEmail = "jan@example.cz",
                AdminName = "Eva", AdminPhone = "+420 600", AdminEmail = "eva@example.cz",
                Country = "Česká republika", Province = "Jihočeský kraj", Region = "Tábor",
            };
            // For an approved company the change is applied at once: Done is true, and the fetched
            // user shows the new fields and EditConfirmed.
            var change = await Global.Ctrls.Change.Add(user.Id, user.Id, EntityType.User, profile);
            Assert.True(change.GetAs<ChangeModel>().Done);

            await Global.FetchUser();
            Assert.Equal(CompanyState.EditConfirmed, Global.User.CpState);
            Assert.Equal("Doprava & syn, s.r.o.", Global.User.Nick);
            Assert.Equal("Kamiony #1, 100% spolehlivost", Global.User.Bio);
            Assert.Equal("+420 777 123 456", Global.User.ContactPhone);
            Assert.Equal("eva@example.cz", Global.User.AdminEmail);
            Assert.Equal("Tábor", Global.User.Region);

            // A change for an unknown user id gets a Retval back instead of a ChangeModel.
            Assert.True((await Global.Ctrls.Change.Add("999999", "999999", EntityType.User, profile)).IsRetval());
        }

        [Fact]
        public async Task ProfilePicture_UploadsAndDownloadsBack()
        {
            var user = await StandIn.LoginApprovedCompany();
            var picture = Path.Combine(StandIn.Home, $"logo{user.Id}.png");
            // 3000 bytes counting 0 to 255 and wrapping around, so a lost or reordered byte fails
            // the comparison after download.
            var bytes = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(picture, bytes);

            var answer = await Global.Ctrls.User.UserImage(picture, Global.MyId());
            Assert.True(answer.IsOk(), answer.Message);

            await Global.FetchUser();
            // The stored photo path is user/, the id, a slash, then the uploaded file's name,
            // which matches the folder UserImage passes.
            Assert.Equal($"user/{user.Id}/logo{user.Id}.png", Global.User.Photo);
            var downloaded = await Global.Datap.DownloadImage(Global.User.Photo);
            // DownloadImage returns the path of a local file, whose bytes must equal the uploaded
            // ones.
            Assert.Equal(bytes, File.ReadAllBytes(downloaded));

            // Over 5 MB the client sends nothing and the page shows why.
            File.WriteAllBytes(picture, new byte[5242881]);
            // 5242881 is 5 × 1024 × 1024 plus one byte, just over the limit. UserImage returns the
            // refusal text as an Error Retval, so IsOk is false.
            var tooBig = await Global.Ctrls.User.UserImage(picture, Global.MyId());
            Assert.False(tooBig.IsOk());
            Assert.Contains("File size exceeds limit", tooBig.Message);
        }
    }
}
