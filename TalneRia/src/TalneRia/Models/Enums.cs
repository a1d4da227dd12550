/*
 * State and type enums for companies, deals, jobs, promotions and notifications. CompanyState,
 * DealState and NotificationState give each nonzero member a distinct power of two, while JobState
 * and NotificationType count up from zero.
 */
namespace TalneRia.Models
{
    public enum CompanyState
    {
        Unknown = 0,
        EditAwaited = 1,
        EditSent = 2,
        EditConfirmed = 4,
        EditDeclined = 8,

        /// <summary>
        /// Decline reasons continue the power-of-two sequence after EditDeclined, running from 16
        /// to 128.
        /// </summary>
        EditDeclineMissing = 16,
        EditDeclineWrong = 32,
        EditDeclineMisleading = 64,
        EditDeclineFalse = 128,
    }

    public enum DealState
    {
        Unknown = 0,
        Proposed = 1,
        Confirmed = 2,
        Declined = 4,
    }

    public enum JobState
    {
        Unknown,
        Waiting,
        Approved,
        Declined,
        Expired
    }

    public enum PromoType
    {
        FreeJobsUnlimitedCountdown = 1
    }

    public enum NotificationState
    {
        Unknown = 0,
        Unchecked = 1,
        Unread = 2,
        Read = 4
    }

    public enum NotificationType
    {
        General = 0,
        DealPropose = 1,
        DealConfirm = 2,
        DealDecline = 3,
        NewAd = 4,
        NewCompany = 5,
        NewJob = 6
    }
}
