/*
 * Tests company job postings against the in-memory server through Global.Ctrls: adding, listing,
 * paying for, editing, counting and deleting a job, and refusing jobs of unapproved or other
 * companies. It also checks that a job's list item is formatted from its company's region and that
 * a job notification is resolved. Most tests log in a fresh company through StandIn, which sends a
 * profile the server approves at once, so Global.MyId() is that company. The tests share Global's
 * state and run one at a time.
 */
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Models;
using Xunit;

namespace TalneRia.Tests
{
    /// <summary>
    /// The job postings page and AddJobWindow, against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class JobTests
    {
        /// <summary>
        /// Flags for driving licence B and the professional card; the ListItemInit test reads their
        /// labels as 'řp. B, Profesní průkaz'.
        /// </summary>
        static readonly JobModel.JobExt BAndProf = new JobModel.JobExt { LicB = 1, Prof = 1 };

        [Fact]
        public async Task Jobs_AddListDetailEditStatsAndDelete()
        {
            var company = await StandIn.LoginApprovedCompany();
            // The text arguments carry '&' and Czech letters, and the asserts check that Title and
            // Place come back unchanged from the query round trip.
            var added = await Global.Ctrls.Jobs.Add(Global.MyId(), 30, "Řidič C+E", "Praha & okolí, 40 000 Kč/měsíc", "Praha & okolí", BAndProf);
            var job = added.GetAs<JobModel>();
            Assert.Equal("Řidič C+E", job.Title);
            Assert.Equal("Praha & okolí", job.Place);
            Assert.Equal(1, job.Prof);

            // The payment page: a job is shown without dates until its subscription is paid.
            var list = EntityModelList.ExtractMembers<JobModel>(await Global.Ctrls.Jobs.MyList(Global.MyId()));
            Assert.Equal(job.Id, Assert.Single(list).Id);
            // Days sums only the payments recorded for this user, job and type. It stays 0 until
            // StandIn.Store.Pay adds 30.
            var unpaid = (await Global.Ctrls.Subs.Detail(MyId: Global.MyId(), ModelId: job.Id, Type: EntityType.Job)).GetAs<SubscriptionModel>();
            Assert.Equal(0, unpaid.Days);
            StandIn.Store.Pay(int.Parse(company.Id), int.Parse(job.Id), (int)EntityType.Job, 30);
            var paid = (await Global.Ctrls.Subs.Detail(MyId: Global.MyId(), ModelId: job.Id, Type: EntityType.Job)).GetAs<SubscriptionModel>();
            Assert.Equal(30, paid.Days);
            // GetSum adds the days left across all of the company's payments of a type, each
            // rounded up and never below zero. A 30-day payment made a moment ago has about 29.99
            // days left, which rounds up to 30; the User type has no payments, so it gives 0.
            Assert.Equal(30, (await Global.Ctrls.Subs.GetSum(Global.MyId(), EntityType.Job)).GetAs<SubscriptionModel>().RemainingDays);
            Assert.Equal(0, (await Global.Ctrls.Subs.GetSum(Global.MyId(), EntityType.User)).GetAs<SubscriptionModel>().RemainingDays);

            // InitTileDetail derives PublishDate from Published and ValidDate from Published plus
            // Days, here today and today plus 30.
            list[0].InitTileDetail();
            Assert.Equal(DateTime.Now.ToString("dd. MM. yyyy"), list[0].PublishDate);
            Assert.Equal(DateTime.Now.AddDays(30).ToString("dd. MM. yyyy"), list[0].ValidDate);
            Assert.Equal("Vystaveno", list[0].JobStateToString());

            // The server rewrites every job field from the new arguments, so Prof falls to 0
            // because the new JobExt sets only LicC.
            var edited = await Global.Ctrls.Jobs.Update(job.Id, Global.MyId(), "Řidič C", "Jen Brno", "Brno", new JobModel.JobExt { LicC = 1 });
            Assert.False(edited.IsRetval());
            var detail = (await Global.Ctrls.Jobs.GetById(job.Id)).GetAs<JobModel>();
            Assert.Equal(("Řidič C", "Brno", 1, 0), (detail.Title, detail.Place, detail.LicC, detail.Prof));

            // A second job with 10 days and empty text. Stats counts both as published and, since
            // both are approved and within their days, as active.
            await Global.Ctrls.Jobs.Add(Global.MyId(), 10, "Skladník", "", "Brno", new JobModel.JobExt());
            var stats = (await Global.Ctrls.Jobs.Stats(Global.MyId())).GetAs<JobModel>();
            Assert.Equal((2, 2), (stats.PublishedCount, stats.ActiveCount));
            // GetList returns the approved, unexpired jobs of every company, so the first job has
            // to be picked out among those of other tests.
            Assert.Contains(EntityModelList.ExtractMembers<JobModel>(await Global.Ctrls.Jobs.GetList()), j => j.Id == job.Id);

            // After the delete, GetById gives a Retval and MyList keeps only the second job.
            Assert.True((await Global.Ctrls.Jobs.Delete(job.Id, Global.MyId())).IsOk());
            Assert.True((await Global.Ctrls.Jobs.GetById(job.Id)).IsRetval());
            Assert.Single(EntityModelList.ExtractMembers<JobModel>(await Global.Ctrls.Jobs.MyList(Global.MyId())));
        }

        [Fact]
        public async Task Jobs_RefuseAnUnapprovedCompanyAndAnotherCompanysJob()
        {
            // Register's default makes a company whose profile still awaits approval, and the
            // server refuses jobs from any company that is not approved.
            var unapproved = await StandIn.Register();
            var refused = await Global.Ctrls.Jobs.Add(unapproved.Id, 30, "Řidič", "", "Brno", BAndProf);
            Assert.False(refused.AsRetval().IsOk());

            await StandIn.LoginApprovedCompany();
            var job = (await Global.Ctrls.Jobs.Add(Global.MyId(), 30, "Řidič", "", "Brno", BAndProf)).GetAs<JobModel>();
            // Logging in a second company makes it the current user. The first company's job
            // refuses Update and Delete from it, and an id with no job fails as well.
            var other = await StandIn.LoginApprovedCompany();
            Assert.False((await Global.Ctrls.Jobs.Update(job.Id, other.Id, "Cizí", "", "", BAndProf)).AsRetval().IsOk());
            Assert.False((await Global.Ctrls.Jobs.Delete(job.Id, other.Id)).IsOk());
            Assert.False((await Global.Ctrls.Jobs.Update("999999", other.Id, "Žádná", "", "", BAndProf)).AsRetval().IsOk());
        }

        [Fact]
        public async Task ListItemInit_MeasuresTheDistanceToTheCompanyAndLabelsTheConditions()
        {
            await StandIn.LoginApprovedCompany(region: "Brno-město");
            var job = (await Global.Ctrls.Jobs.Add(Global.MyId(), 30, "Řidič", "", "Brno", BAndProf)).GetAs<JobModel>();

            // With radius 10000 the job is valid. Its company's region is resolved, and HowFar is
            // the distance, to one decimal, from the device's GPS position to BRNO's point, the
            // latitude the World test reads for Jihomoravský kraj.
            await job.ListItemInit(10000);
            Assert.True(job.IsValid);
            Assert.Equal(Global.User.Nick, job.CompanyName);
            Assert.Equal("Místo: Jihomoravský kraj, okres Brno-město", job.CompanyLocation);
            var km = Module.Module.Gps.CalculateDistance(Global.Datap.GpsModule.Latitude, Global.Datap.GpsModule.Longitude, 49.1951, 16.6068);
            Assert.Equal(string.Format("{0:0.0} km", km), job.HowFar);
            Assert.Equal("Podmínky: řp. B, Profesní průkaz", job.Labels);

            // Validity follows the radius passed in: the same job and position fail with 1.
            await job.ListItemInit(1);
            Assert.False(job.IsValid);

            // World finds no region named Atlantida (GetByName gives null), which leaves the job
            // invalid and its Labels unset.
            var nowhere = await StandIn.LoginApprovedCompany(region: "Atlantida");
            var lost = (await Global.Ctrls.Jobs.Add(nowhere.Id, 30, "Řidič", "", "Brno", BAndProf)).GetAs<JobModel>();
            await lost.ListItemInit(10000);
            Assert.False(lost.IsValid);
            Assert.Null(lost.Labels);
        }

        [Fact]
        public async Task NotificationInitDetail_ResolvesTheCompanyAndTheJob()
        {
            var company = await StandIn.LoginApprovedCompany();
            var job = (await Global.Ctrls.Jobs.Add(Global.MyId(), 30, "Řidič", "", "Brno", BAndProf)).GetAs<JobModel>();
            // Built by hand in the server's form: type 6 and state 2, with Pars naming the company
            // and the job by id; Pars carries no token, so Token stays null.
            var notification = new NotificationModel
            {
                Created = "2026-12-24 08:00:00", TypeText = "6", StateText = "2",
                ParsString = $"company;{company.Id};job;{job.Id}",
            };
            await notification.InitDetail();
            Assert.Equal("Práce", notification.ShowType);
            Assert.Equal(company.Id, notification.UserOfInterest.Id);
            Assert.Equal("Řidič", notification.JobOfInterest.Title);
            Assert.Null(notification.Token);
        }
    }
}
