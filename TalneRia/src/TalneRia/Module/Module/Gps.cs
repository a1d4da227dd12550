/*
 * Holds a current latitude and longitude and computes great-circle distances between two points
 * with the haversine formula.
 */
using TalneRia.Module.Module.Base;
using TalneRia.Utils;
using System;
using System.Threading.Tasks;

namespace TalneRia.Module.Module {
    public class Gps : DataModule {
        private static readonly double EARTH_RADIUS = 6371;  // Mean radius of Earth in km
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        public Gps(DataProvider datap, ControlPanel ctrl) : base(datap, ctrl) { }

        public async Task GetMyGps() {
        }

        /// <summary>
        /// Inputs are in degrees and the result is in kilometres because EARTH_RADIUS is in km; for
        /// example, two points one degree of latitude apart on the same meridian give c ≈ 0.017453
        /// rad, so about 111.2 km.
        /// </summary>
        public static double CalculateDistance(double lat1, double lon1, double lat2, double lon2) {
            double dLat = MathExt.DegreesToRadians(lat2 - lat1);
            double dLon = MathExt.DegreesToRadians(lon2 - lon1);

            // a is the haversine of the central angle, 0 for identical points and 1 for antipodal
            // ones.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(MathExt.DegreesToRadians(lat1)) * Math.Cos(MathExt.DegreesToRadians(lat2)) *
                       Math.Sin(dLon / 2) * Math.Sin(dLon / 2);

            // Atan2 turns a into the central angle in radians.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

            return EARTH_RADIUS * c;
        }
    }
}
