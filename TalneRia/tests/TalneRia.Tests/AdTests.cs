/*
 * Drives one ad through its whole life against the in-memory server that StandIn starts. Two
 * private users are registered, and the owner posts an ad from BRNO to PRAHA. The test then checks
 * the range search, the list and detail formatting, an update, a deal proposal, the notification
 * that carries the deal's token, confirm and decline, and removal, which needs that token. Each
 * step builds on the one before and all share Global's state, so they stay in this order in one
 * method.
 */
using TalneRia.Model.Base;
using TalneRia.Models;
using Xunit;

namespace TalneRia.Tests
{
    /// <summary>
    /// Ads and their deals, against the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class AdTests
    {
        /// <summary>
        /// Latitude,longitude text, which the server splits at the comma and parses with the
        /// invariant culture; the road distance between these two points is what the later 'trasa
        /// 184 km' check reads.
        /// </summary>
        const string BRNO = "49.1951,16.6068", PRAHA = "50.0755,14.4378";

        [Fact]
        public async Task Ads_InRangeDetailAddUpdateProposeConfirmAndRemove()
        {
            var owner = await StandIn.Register(company: false);
            var proposer = await StandIn.Register(company: false);
            var pickup = new DateTime(2026, 12, 24, 14, 30, 0);
            var ad = (await Global.Ctrls.Ad.Add(BRNO, PRAHA, owner.Id, "Stěhování", pickup, "1500", "Skříň & stůl")).GetAs<AdModel>();
            Assert.Equal("2026-12-24 14:30:00", ad.Pickup);
            Assert.Equal("Skříň & stůl", ad.Desc);

            // The search centre lies about 0.74 km from BRNO, so the ad is listed. The server
            // measures only from the ad's start point, so the later search centred on PRAHA, the
            // ad's end point, must not list it.
            var near = EntityModelList.ExtractMembers<AdModel>(await Global.Ctrls.Ad.GetList(49.2, 16.6, 5));
            var found = Assert.Single(near, a => a.Id == ad.Id);
            found.ListItemInit();
            // HowFar keeps two decimals, while Distance, the route from start to end, is cut to
            // whole kilometres by ListItemInit.
            Assert.Equal("0.74 km", found.HowFar);
            Assert.Equal("trasa 184 km", found.Distance);
            Assert.Equal("1500 Kč", found.Price);
            Assert.DoesNotContain(EntityModelList.ExtractMembers<AdModel>(await Global.Ctrls.Ad.GetList(50.0755, 14.4378, 100)), a => a.Id == ad.Id);

            // Moving the end point onto the start makes the route zero, which the detail view
            // shows as '0 km'; a price of "0" and an empty description are accepted.
            var updated = (await Global.Ctrls.Ad.Update(BRNO, BRNO, "Stěhování v Brně", pickup, "0", ad.Id, "")).GetAs<AdModel>();
            Assert.Equal("Stěhování v Brně", updated.Title);
            var detail = (await Global.Ctrls.Ad.GetById(ad.Id)).GetAs<AdModel>();
            detail.ViewDetailInit();
            Assert.Equal("0 km", detail.Distance);
            Assert.Equal("14:30", detail.PickupTime);

            // The server answers Exists only for type "2", matching the proposer against the ad
            // owner: 0 before Propose, IsExisting after it.
            Assert.Equal(0, (await Global.Ctrls.Deal.Exists(proposer.Id, owner.Id, "2")).GetAs<DealModel>().Exists);
            var deal = (await Global.Ctrls.Ad.Propose(ad.Id, proposer.Id)).GetAs<DealModel>();
            Assert.Equal(DealState.Proposed, (DealState)deal.StateInt);
            Assert.Equal(owner.Id, deal.Publisher.Id);
            Assert.True((await Global.Ctrls.Deal.Exists(proposer.Id, owner.Id, "2")).GetAs<DealModel>().IsExisting);

            // The owner learns of the proposal, and its token, from the notification.
            var notifications = ComModel.ParseResponseObject<NotificationList>(StandIn.Store.NotificationsOf(int.Parse(owner.Id)).ToString());
            var notification = EntityModelList.ExtractMembers<NotificationModel>(notifications).Single();
            // After InitDetail, the proposer, the ad and the token named in the notification's
            // Pars field are available on the model.
            await notification.InitDetail();
            Assert.Equal(NotificationType.DealPropose, notification.NotifType);
            Assert.Equal(proposer.Id, notification.UserOfInterest.Id);
            Assert.Equal("Stěhování v Brně", notification.AdOfInterest.Title);

            // An unknown token gives a Retval instead of a deal.
            Assert.True((await Global.Ctrls.Ad.Confirm("neplatny")).IsRetval());
            var confirmed = (await Global.Ctrls.Ad.Confirm(notification.Token)).GetAs<DealModel>();
            confirmed.Init();
            Assert.True(confirmed.IsConfirmed);
            // Decline accepts the same token after a confirm: the server overwrites the deal's
            // state, so the last call decides it.
            var declined = (await Global.Ctrls.Ad.Decline(notification.Token)).GetAs<DealModel>();
            Assert.Equal(DealState.Declined, (DealState)declined.StateInt);

            // Removal needs the token of a deal made on this ad. The wrong token fails and leaves
            // the ad in place; the right one deletes it, after which GetById returns a Retval.
            Assert.False((await Global.Ctrls.Ad.Remove(ad.Id, "neplatny")).IsOk());
            Assert.True((await Global.Ctrls.Ad.Remove(ad.Id, notification.Token)).IsOk());
            Assert.True((await Global.Ctrls.Ad.GetById(ad.Id)).IsRetval());
        }
    }
}
