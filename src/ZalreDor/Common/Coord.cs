using System;
using System.Globalization;

namespace ZalreDor.Common
{
    /// <summary>
    /// What the two numbers given to Coord are: WGS84 longitude and latitude in degrees, or the
    /// easting and northing in metres on the grid of the current map profile.
    /// </summary>
    public enum CoordFormat { LatLon, EastingNorthing }

    /// <summary>
    /// A position held both as WGS84 latitude/longitude and as easting/northing on the grid of
    /// PUB.Settings.MapProfile: 0 is the OSGB36 British National Grid, 1 the Irish Grid (Ireland
    /// 1965 datum, Airy Modified ellipsoid). GPS WGS84 is taken as ETRS89 and moved to the grid's
    /// datum with the 7-parameter Helmert transformation its survey publishes (good to a few
    /// metres), then projected with the transverse Mercator formulas of Ordnance Survey's
    /// "A guide to coordinate systems in Great Britain". The way back reverses each step.
    /// </summary>
    public class Coord
    {
        public double easting, northing, lat, lon;

        private const double Deg = Math.PI / 180, Sec = Deg / 3600, WgsA = 6378137.0, WgsB = 6356752.314245;
        private const string Letters = "ABCDEFGHJKLMNOPQRSTUVWXYZ";

        // Helmert ETRS89 -> OSGB36, from the OS guide.
        private static readonly Grid UK = new Grid(6377563.396, 6356256.909,
            -446.448, 125.157, -542.060, 20.4894, -0.1502, -0.2470, -0.8421, 0.9996012717, 49, -2, 400000, -100000);

        // Helmert ETRS89 -> Ireland 1965: the reverse (all signs changed) of OSi/OSNI's Ireland 1965 ->
        // ETRF89 set in "Making maps compatible with GPS" (1999).
        private static readonly Grid IRE = new Grid(6377340.189, 6356034.447,
            -482.530, 130.596, -564.557, -8.150, 1.042, 0.214, 0.631, 1.000035, 53.5, -8, 200000, 250000);

        public Coord(double easting_or_lon, double northing_or_lat, CoordFormat format)
        {
            Grid grid = PUB.Settings.MapProfile == 1 ? IRE : UK;
            if (format == CoordFormat.LatLon)
            {
                lon = easting_or_lon;
                lat = northing_or_lat;
                grid.FromWgs84(lat, lon, out easting, out northing);
            }
            else
            {
                easting = easting_or_lon;
                northing = northing_or_lat;
                grid.ToWgs84(easting, northing, out lat, out lon);
            }
        }

        /// <summary>Easting and northing in whole metres, e.g. "651409, 313177".</summary>
        public static string OSNGToOSNGString(double x, double y)
        {
            return ((long)Math.Floor(x)).ToString(CultureInfo.InvariantCulture) + ", " + ((long)Math.Floor(y)).ToString(CultureInfo.InvariantCulture);
        }

        public static string OSINGToOSINGString(double x, double y)
        {
            return OSNGToOSNGString(x, y);
        }

        /// <summary>British grid reference with 6, 8 or 10 digits, e.g. "TG 51409 13177"; outside the grid, the numbers.</summary>
        public static string OSNGToOSGrid(double x, double y, int digits)
        {
            int e = (int)Math.Floor(x / 100000), n = (int)Math.Floor(y / 100000);
            if (e < 0 || e > 6 || n < 0 || n > 12)
                return OSNGToOSNGString(x, y);
            // first letter: the 500 km square (S at the false origin), second: the 100 km square within it
            int first = (19 - n) - (19 - n) % 5 + (e + 10) / 5, second = (19 - n) * 5 % 25 + e % 5;
            return "" + Letters[first] + Letters[second] + Digits(x, y, digits);
        }

        /// <summary>Irish grid reference from Irish Grid easting and northing, e.g. "O 15904 34671"; outside the grid, the numbers.</summary>
        public static string OSINGToOSIGrid(double x, double y, int digits)
        {
            int e = (int)Math.Floor(x / 100000), n = (int)Math.Floor(y / 100000);
            if (e < 0 || e > 4 || n < 0 || n > 4)
                return OSINGToOSINGString(x, y);
            return Letters[(4 - n) * 5 + e] + Digits(x, y, digits);
        }

        /// <summary>WGS84 latitude and longitude of a grid point of the current profile, e.g. "52.65757, 1.71792".</summary>
        public static string GridToLatLongString(double x, double y)
        {
            Coord c = new Coord(x, y, CoordFormat.EastingNorthing);
            return c.lat.ToString("F5", CultureInfo.InvariantCulture) + ", " + c.lon.ToString("F5", CultureInfo.InvariantCulture);
        }

        public static string OSNGToLatLongString(double x, double y)
        {
            return GridToLatLongString(x, y);
        }

        /// <summary>CoordSysId 0 to 4 belong to UK (MapProfile 0), 4 to 8 to IRE (MapProfile 1); 4 is WGS84.</summary>
        public static bool IsCoordSysInCurrentMapProfile()
        {
            int id = PUB.Settings.CoordSysId;
            return PUB.Settings.MapProfile == 1 ? id >= 4 && id <= 8 : id >= 0 && id <= 4;
        }

        // The metres within the 100 km square, truncated to digits/2 figures each.
        private static string Digits(double x, double y, int digits)
        {
            int d = digits / 2;
            long div = (long)Math.Pow(10, 5 - d);
            return " " + ((long)x % 100000 / div).ToString("D" + d) + " " + ((long)y % 100000 / div).ToString("D" + d);
        }

        private static void ToCartesian(double phi, double lam, double a, double e2, out double x, out double y, out double z)
        {
            double nu = a / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
            x = nu * Math.Cos(phi) * Math.Cos(lam);
            y = nu * Math.Cos(phi) * Math.Sin(lam);
            z = (1 - e2) * nu * Math.Sin(phi);
        }

        private static void FromCartesian(double x, double y, double z, double a, double e2, out double phi, out double lam)
        {
            double p = Math.Sqrt(x * x + y * y);
            phi = Math.Atan2(z, p * (1 - e2));
            for (int i = 0; i < 10; i++)
                phi = Math.Atan2(z + e2 * a / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi)) * Math.Sin(phi), p);
            lam = Math.Atan2(y, x);
        }

        /// <summary>One grid: its ellipsoid, the Helmert shift from WGS84 to its datum and its projection.</summary>
        private class Grid
        {
            private readonly double a, b, e2, n, tx, ty, tz, s, rx, ry, rz, f0, lat0, lon0, e0, n0;
            private static readonly double WgsE2 = 1 - WgsB * WgsB / (WgsA * WgsA);

            /// <param name="s">scale in ppm</param>
            /// <param name="rx">rotations in arc seconds (position vector convention, as OS and OSi publish them)</param>
            public Grid(double a, double b, double tx, double ty, double tz, double s, double rx, double ry, double rz,
                double f0, double lat0, double lon0, double e0, double n0)
            {
                this.a = a; this.b = b; e2 = 1 - b * b / (a * a); n = (a - b) / (a + b);
                this.tx = tx; this.ty = ty; this.tz = tz; this.s = s * 1e-6;
                this.rx = rx * Sec; this.ry = ry * Sec; this.rz = rz * Sec;
                this.f0 = f0; this.lat0 = lat0 * Deg; this.lon0 = lon0 * Deg; this.e0 = e0; this.n0 = n0;
            }

            public void FromWgs84(double lat, double lon, out double east, out double north)
            {
                double x, y, z, phi, lam;
                ToCartesian(lat * Deg, lon * Deg, WgsA, WgsE2, out x, out y, out z);
                Helmert(1, ref x, ref y, ref z);
                FromCartesian(x, y, z, a, e2, out phi, out lam);
                Project(phi, lam, out east, out north);
            }

            public void ToWgs84(double east, double north, out double lat, out double lon)
            {
                double x, y, z, phi, lam;
                Unproject(east, north, out phi, out lam);
                ToCartesian(phi, lam, a, e2, out x, out y, out z);
                Helmert(-1, ref x, ref y, ref z);
                FromCartesian(x, y, z, WgsA, WgsE2, out phi, out lam);
                lat = phi / Deg;
                lon = lam / Deg;
            }

            // sign 1: WGS84 to this datum; -1: the reverse, by changing the sign of every parameter.
            private void Helmert(int sign, ref double x, ref double y, ref double z)
            {
                double k = 1 + sign * s, ax = sign * rx, ay = sign * ry, az = sign * rz;
                double x2 = sign * tx + k * x - az * y + ay * z;
                double y2 = sign * ty + az * x + k * y - ax * z;
                z = sign * tz - ay * x + ax * y + k * z;
                x = x2;
                y = y2;
            }

            // Meridional arc from the true origin's latitude to phi.
            private double Arc(double phi)
            {
                double d = phi - lat0, t = phi + lat0, n2 = n * n, n3 = n2 * n;
                return b * f0 * ((1 + n + 1.25 * (n2 + n3)) * d - (3 * (n + n2) + 2.625 * n3) * Math.Sin(d) * Math.Cos(t)
                    + 1.875 * (n2 + n3) * Math.Sin(2 * d) * Math.Cos(2 * t) - 35.0 / 24 * n3 * Math.Sin(3 * d) * Math.Cos(3 * t));
            }

            private void Radii(double phi, out double nu, out double rho, out double eta2)
            {
                double w = 1 - e2 * Math.Sin(phi) * Math.Sin(phi);
                nu = a * f0 / Math.Sqrt(w);
                rho = a * f0 * (1 - e2) / (w * Math.Sqrt(w));
                eta2 = nu / rho - 1;
            }

            private void Project(double phi, double lam, out double east, out double north)
            {
                double nu, rho, eta2;
                Radii(phi, out nu, out rho, out eta2);
                double sin = Math.Sin(phi), cos = Math.Cos(phi), c3 = cos * cos * cos, c5 = c3 * cos * cos;
                double t2 = Math.Tan(phi) * Math.Tan(phi), l = lam - lon0, l2 = l * l;
                north = Arc(phi) + n0 + l2 * (nu / 2 * sin * cos + l2 * (nu / 24 * sin * c3 * (5 - t2 + 9 * eta2)
                    + l2 * nu / 720 * sin * c5 * (61 - 58 * t2 + t2 * t2)));
                east = e0 + l * (nu * cos + l2 * (nu / 6 * c3 * (nu / rho - t2)
                    + l2 * nu / 120 * c5 * (5 - 18 * t2 + t2 * t2 + 14 * eta2 - 58 * t2 * eta2)));
            }

            private void Unproject(double east, double north, out double phi, out double lam)
            {
                phi = (north - n0) / (a * f0) + lat0;
                for (double m = Arc(phi); Math.Abs(north - n0 - m) >= 1e-5; m = Arc(phi))
                    phi += (north - n0 - m) / (a * f0);
                double nu, rho, eta2;
                Radii(phi, out nu, out rho, out eta2);
                double t = Math.Tan(phi), t2 = t * t, sec = 1 / Math.Cos(phi), d = east - e0, d2 = d * d;
                double nu3 = nu * nu * nu, nu5 = nu3 * nu * nu;
                phi -= d2 * (t / (2 * rho * nu) - d2 * (t / (24 * rho * nu3) * (5 + 3 * t2 + eta2 - 9 * t2 * eta2)
                    - d2 * t / (720 * rho * nu5) * (61 + 90 * t2 + 45 * t2 * t2)));
                lam = lon0 + d * (sec / nu - d2 * (sec / (6 * nu3) * (nu / rho + 2 * t2)
                    - d2 * (sec / (120 * nu5) * (5 + 28 * t2 + 24 * t2 * t2)
                    - d2 * sec / (5040 * nu5 * nu * nu) * (61 + 662 * t2 + 1320 * t2 * t2 + 720 * t2 * t2 * t2))));
            }
        }
    }
}
