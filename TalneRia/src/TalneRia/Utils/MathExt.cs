/*
 * Converts degrees to radians; 180 gives Math.PI.
 */
using System;

namespace TalneRia.Utils
{
    public static class MathExt
    {
        public static double DegreesToRadians(double degrees)
        {
            return degrees * (Math.PI / 180.0);
        }
    }
}
