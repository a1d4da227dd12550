/*
 * Three fully opaque colours for positive, negative and neutral status, given as alpha, red,
 * green, blue.
 */
using System.Windows.Media;

namespace ValnoVio.Styles
{
    public static class Colors
    {
        public static readonly Color STATUS_POSITIVE = Color.FromArgb(255, 0, 255, 128);
        public static readonly Color STATUS_NEGATIVE = Color.FromArgb(255, 255, 0, 0);
        public static readonly Color STATUS_NEUTRAL = Color.FromArgb(255, 255, 187, 0);
    }
}
