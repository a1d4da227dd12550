/*
 * Maps values to WPF media colors for status display. One method copies a System.Drawing color
 * channel by channel. Two others map company and job states onto the shared positive, negative and
 * neutral status colors, and any state not listed falls to neutral.
 */
using TalneRia.Models;
using ValnoVio.Styles;
using System.Drawing;
using MediaColor = System.Windows.Media.Color;

namespace ValnoVio.Utils
{
    public static class EnumToColor
    {
        public static MediaColor ColorToMediaColor(Color drawc)
        {
            // Alpha is carried over with the RGB channels, so a transparent drawing color stays
            // transparent.
            return MediaColor.FromArgb(drawc.A, drawc.R, drawc.G, drawc.B);
        }

        public static MediaColor CpStateColor(CompanyState cs)
        {
            switch (cs)
            {
                case CompanyState.EditConfirmed:
                    return Colors.STATUS_POSITIVE;

                // Every decline variant shares the negative color, so the reason for a decline is
                // not visible in the color.
                case CompanyState.EditDeclined:
                case CompanyState.EditDeclineFalse:
                case CompanyState.EditDeclineMissing:
                case CompanyState.EditDeclineWrong:
                case CompanyState.EditDeclineMisleading:
                    return Colors.STATUS_NEGATIVE;

                default:
                    return Colors.STATUS_NEUTRAL;
            }
        }

        public static MediaColor JobStateColor(JobState js)
        {
            switch (js)
            {
                case JobState.Approved:
                    return Colors.STATUS_POSITIVE;

                case JobState.Declined:
                case JobState.Expired:
                    return Colors.STATUS_NEGATIVE;

                default:
                    return Colors.STATUS_NEUTRAL;
            }
        }
    }
}
