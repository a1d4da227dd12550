/*
 * Tests the client rules that run without a server. They cover ComModel.ParseResponseObject
 * turning XML replies into models or Retvals, Retval.IsOk, the World country lookups, and enum
 * descriptions and parsing. They also cover the packing of version specifics and the Init methods
 * that format ads, jobs, notifications, promos and deals for display. xUnit creates a new instance
 * for each test, so the constructor sets the invariant culture before every one, and number and
 * date formats in the asserts don't depend on the machine's settings.
 */
using System.Globalization;
using TalneRia.Config;
using TalneRia.Data;
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Models;
using Xunit;

namespace TalneRia.Tests
{
    /// <summary>
    /// The rules that need no server: parsing replies, the World lookups and the models' Init
    /// methods as their callers use them.
    /// </summary>
    public class ModelTests
    {
        public ModelTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void ParseResponseObject_ReadsTheModelOrTheRetvalInItsPlace()
        {
            // The id comes from the attribute, and Company 1 gives IsCompany. Status 4 is the
            // value the server sets once a profile change is approved, and it is shown as
            // 'Schváleno'.
            var user = ComModel.ParseResponseObject<UserModel>(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><User id=\"7\"><Nick>Firma</Nick><Company>1</Company><Status>4</Status></User>");
            Assert.False(user.IsRetval());
            var u = user.GetAs<UserModel>();
            Assert.Equal("7", u.Id);
            Assert.True(u.IsCompany);
            Assert.Equal("Schváleno", u.CpStateToString());

            // A Retval element in the place of the model is read as a Retval; type 4 is Fail,
            // printed with its message.
            var refusal = ComModel.ParseResponseObject<UserModel>("<Retval><Type>4</Type><Message>Špatné heslo</Message></Retval>");
            Assert.True(refusal.IsRetval());
            Assert.Equal("[Fail]: Špatné heslo", refusal.AsRetval().ToString());

            // ExtractMembers gives the list's members in document order.
            var list = ComModel.ParseResponseObject<JobsList>("<Jobs><Job id=\"1\"><title>A</title></Job><Job id=\"2\"><title>B</title></Job></Jobs>");
            Assert.Equal(new[] { "A", "B" }, EntityModelList.ExtractMembers<JobModel>(list).Select(j => j.Title));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("<html>502 Bad Gateway</html>")]
        [InlineData("Aloha!")]
        public void ParseResponseObject_TurnsAnUnreadableReplyIntoAnErrorRetval(string reply)
        {
            // Null, empty text, an HTML error page and plain text like the log/aloha answer all
            // come back as a non-OK Retval rather than an exception.
            var res = ComModel.ParseResponseObject<JobModel>(reply);
            Assert.True(res.IsRetval());
            Assert.False(res.AsRetval().IsOk());
        }

        [Theory]
        [InlineData(RetvalType.Success, true)]
        [InlineData(RetvalType.Fail, true)]
        [InlineData(RetvalType.Error, false)]
        [InlineData(RetvalType.Empty, false)]
        [InlineData(RetvalType.InternalError, false)]
        public void Retval_IsOk_IsFalseOnlyForErrorEmptyAndInternalError(RetvalType type, bool ok)
        {
            // Success and Fail count as OK; Error, Empty and InternalError do not.
            Assert.Equal(ok, Retval.Create(type, "x").IsOk());
        }

        [Fact]
        public void World_LooksUpProvincesBeforeRegions()
        {
            // World.Init loads the countries before any lookup. GetByName is expected to try the
            // name as a province before a region, so 'Jihomoravský kraj' gives the province's
            // point and 'Tábor' the region's.
            World.Init();
            Assert.Equal(49.1951, World.Country.GetByName("Česká republika", "Jihomoravský kraj").Coords.Latitude);
            Assert.Equal(49.4142, World.Country.GetByName("Česká republika", "Tábor").Coords.Latitude);
            // Each region stands once, in its own province: Poprad in Prešovský kraj, not Košický.
            Assert.Equal(20.3085, World.Country.GetByName("Slovenská republika", "Poprad").Coords.Longitude);
            Assert.Equal(new[] { "Bratislava", "Pezinok", "Malacky", "Senec", "Modra" },
                World.Country.GetProvince("Slovenská republika", "Bratislavský kraj").Regions.Select(r => r.ToString()));
            var slovak = World.Country.GetCountry("Slovenská republika").Provinces.SelectMany(p => p.Regions).Select(r => r.ToString()).ToList();
            // Comparing the count with the distinct count proves that no region name appears twice
            // in the Slovak data.
            Assert.Equal(slovak.Count, slovak.Distinct().Count());
            Assert.Null(World.Country.GetByName("Česká republika", "Atlantida"));
            Assert.Null(World.Country.GetByName("Atlantida", "Tábor"));
            // GetRegion needs the right province: Tábor is found in Jihočeský kraj, but asking for
            // it in Hlavní město Praha gives null.
            Assert.Equal("Tábor", World.Country.GetRegion("Česká republika", "Jihočeský kraj", "Tábor").ToString());
            Assert.Null(World.Country.GetRegion("Česká republika", "Hlavní město Praha", "Tábor"));
        }

        [Fact]
        public void EnumDescriptions_AreTheTagsOrTheMemberName()
        {
            // GetDescription gives the Description tag where one is set. A combination of flags
            // with no member of its own is printed as its number, 8 + 16 = 24.
            Assert.Equal("DBG", Utils.Enum.GetDescription(Log.LogLevel.Debug));
            Assert.Equal("TalneRia", Utils.Enum.GetDescription(AppId.TalneRiacz));
            Assert.Equal("ValnoVio", MainConfig.APPNAME);
            Assert.Equal("24", Utils.Enum.GetDescription(RetvalType.Warning | RetvalType.Error));
            // ParseEnum reads the text as a member's value; 99 names no member, so the default it
            // was given, General, comes back.
            Assert.Equal(NotificationType.DealPropose, Utils.Enum.ParseEnum("1", NotificationType.General, true));
            Assert.Equal(NotificationType.General, Utils.Enum.ParseEnum("99", NotificationType.General, true));
        }

        [Fact]
        public void VersionSpecs_PackAndUnpack()
        {
            // PrepareSpecs packs app 2 and specifics 1 into 21. Init unpacks SpecialField 277,
            // that is 256 + 21, as Defined with App 2 and Specifics 1.
            Assert.Equal(21, VersionModel.PrepareSpecs(2, 1));
            var v = new VersionModel { SpecialField = 256 + 21 };
            v.Init();
            Assert.True(v.Specifics.Defined);
            Assert.Equal(2, v.Specifics.App);
            Assert.Equal(1, v.Specifics.Specifics);
        }

        [Fact]
        public void AdModel_ListItemInit_FormatsDistancesPickupAndPrice()
        {
            // HowFar keeps two decimals (3.456 gives 3.46) and Distance drops its fraction (12.9
            // gives 12). The pickup shows as day.month, hour:minute, and a price of "0" shows as
            // 'Dohodou'.
            var ad = new AdModel { HowFar = "3.456", Distance = "12.9", Pickup = "2026-12-24 14:30:00", Price = "0" };
            ad.ListItemInit();
            Assert.Equal("3.46 km", ad.HowFar);
            Assert.Equal("trasa 12 km", ad.Distance);
            Assert.Equal("odvoz 24.12, 14:30", ad.PickupTime);
            Assert.Equal("Dohodou", ad.Price);

            // A decimal comma selects the Czech culture for both numbers.
            var cz = new AdModel { HowFar = "150,5", Distance = "12,1", Pickup = "2026-12-24 14:30:00", Price = "900" };
            // The comma makes HowFar parse as 150.5, and at that size it is shown without decimals
            // as '150 km'.
            cz.ListItemInit();
            Assert.Equal(150.5, cz.HowFarFl);
            Assert.Equal("150 km", cz.HowFar);
            Assert.Equal("900 Kč", cz.Price);

            var detail = new AdModel { Distance = "12.1", Pickup = "2026-12-24 14:30:00", Price = "900" };
            // The detail view rounds Distance up instead (12.1 gives 13) and shows the pickup's
            // full date.
            detail.ViewDetailInit();
            Assert.Equal("13 km", detail.Distance);
            Assert.Equal("24. 12. 2026", detail.PickupDate);
        }

        [Fact]
        public void JobModel_InitTileDetail_DatesAndState()
        {
            // Before InitTileDetail the state text is 'Neznámý' even with StateInt set.
            // InitTileDetail fills the dates, ValidDate being Published plus Days, and the state
            // text follows.
            var job = new JobModel { Published = "2026-12-01 10:00:00", Days = 30, StateInt = (int)JobState.Approved };
            Assert.Equal("Neznámý", job.JobStateToString());
            job.InitTileDetail();
            Assert.Equal("01. 12. 2026", job.PublishDate);
            Assert.Equal("31. 12. 2026", job.ValidDate);
            Assert.Equal("Vystaveno", job.JobStateToString());
        }

        [Fact]
        public void NotificationModel_InitListItem_ReadsStateTypeAndTime()
        {
            var n = new NotificationModel { StateText = "2", TypeText = "1", Created = "2026-12-24 08:05:09", Title = "Nabídka odvozu" };
            // State 2 is Unread and type 1 is the deal proposal, shown as 'Nabídka'. ShowTitle
            // puts Created in brackets before the title, as day. month. year, hour:minute:second.
            n.InitListItem();
            Assert.Equal(NotificationState.Unread, n.NotifState);
            Assert.Equal("Nabídka", n.ShowType);
            Assert.Equal("[24. 12. 2026, 08:05:09] Nabídka odvozu", n.ShowTitle);
        }

        [Fact]
        public void PromoAndDeal_Init()
        {
            // UserId -1 makes the promo not individual. EndTime is Start's date plus 3 days at
            // midnight, dropping the start's hour, and that is already past, so the promo is
            // invalid.
            var ended = new PromoModel { UserId = -1, Type = 1, Days = 3, Start = "2020-01-01 14:30:00" };
            ended.Init();
            Assert.False(ended.IsIndividual);
            Assert.False(ended.IsValid);
            Assert.Equal(new System.DateTime(2020, 1, 4), ended.EndTime);

            var running = new PromoModel { UserId = 5, Days = 3, Start = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            running.Init();
            Assert.True(running.IsValid);
            Assert.True(running.TimeLeft() > System.TimeSpan.FromDays(2));

            // Parsing alone leaves IsConfirmed false. Init reads State 2 as confirmed and Exists 1
            // as existing.
            var deal = ComModel.ParseResponseObject<DealModel>("<Deal id=\"3\"><Exists>1</Exists><State>2</State></Deal>").GetAs<DealModel>();
            Assert.False(deal.IsConfirmed);
            deal.Init();
            Assert.True(deal.IsConfirmed);
            Assert.True(deal.IsExisting);
        }
    }
}
