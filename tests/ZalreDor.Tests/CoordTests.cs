using System;
using System.Globalization;
using Xunit;
using ZalreDor.Common;

namespace ZalreDor.Tests
{
    /// <summary>
    /// Published reference points, both ways. The expected grid values come from the surveys' own
    /// precise transformations, so the 7-parameter Helmert may miss them by a few metres in Great
    /// Britain (OS quotes up to about 5 m) and about a metre in Ireland; a round trip must close.
    /// </summary>
    public class CoordTests
    {
        // Metres between two WGS84 positions, flat-earth approximation (fine at this size).
        static double Metres(double lat1, double lon1, double lat2, double lon2)
        {
            double dn = (lat1 - lat2) * 111200, de = (lon1 - lon2) * 111200 * Math.Cos(lat1 * Math.PI / 180);
            return Math.Sqrt(dn * dn + de * de);
        }

        static void AssertBothWays(int profile, double tolerance, double lat, double lon, double easting, double northing)
        {
            PUB.Settings = new Config { MapProfile = profile };

            var fromGps = new Coord(lon, lat, CoordFormat.LatLon);
            Assert.InRange(fromGps.easting - easting, -tolerance, tolerance);
            Assert.InRange(fromGps.northing - northing, -tolerance, tolerance);

            var fromGrid = new Coord(easting, northing, CoordFormat.EastingNorthing);
            Assert.InRange(Metres(fromGrid.lat, fromGrid.lon, lat, lon), 0, tolerance);

            // the way back must undo the way there to the centimetre
            var again = new Coord(fromGrid.lon, fromGrid.lat, CoordFormat.LatLon);
            Assert.InRange(again.easting - easting, -0.01, 0.01);
            Assert.InRange(again.northing - northing, -0.01, 0.01);
        }

        // Ordnance Survey OSTN15/OSGM15 developer pack test vectors (TestInput_ETRStoOSGB /
        // TestOutput_ETRStoOSGB): TP09 London, TP14 Norfolk, TP20 Yorkshire, TP29 Aberdeen.
        [Theory]
        [InlineData(51.48936564950, -0.11992557180, 530624.974, 178388.464)]
        [InlineData(52.75136687170, 0.40153547065, 562180.547, 319784.995)]
        [InlineData(53.80021519630, -1.66379168242, 422242.186, 433818.701)]
        [InlineData(57.13902518960, -2.04856030746, 397160.491, 805349.736)]
        public void BritishGridMatchesOrdnanceSurveyTestPoints(double lat, double lon, double easting, double northing)
        {
            AssertBothWays(0, 5, lat, lon, easting, northing);
        }

        // OS OSGM15 developer pack, Northern Ireland test data (NI_TestInput_ETRS89toIG /
        // NI_TestOutput_ETRS89toIG): ETRS89 to Irish Grid (IG75) by the OSi/OSNI transformation.
        // NI_ETRS89_11 near Belfast, NI_ETRS89_56 in Fermanagh (west of 8°W), NI_ETRS89_37 on the Ards coast.
        [Theory]
        [InlineData(54, 41, 50.168458, 6, 5, 28.812607, 323106.133, 384919.018)]
        [InlineData(54, 28, 48.994004, 8, 5, 37.119734, 193978.359, 359093.692)]
        [InlineData(54, 29, 36.267768, 5, 28, 38.101975, 363505.530, 363482.289)]
        public void IrishGridMatchesOsniTestPoints(int latD, int latM, double latS, int lonWD, int lonWM, double lonWS, double easting, double northing)
        {
            AssertBothWays(1, 2, latD + latM / 60.0 + latS / 3600, -(lonWD + lonWM / 60.0 + lonWS / 3600), easting, northing);
        }

        // OS guide's worked example (Caister water tower, TG), TP01 on Scilly (SV), TP40 on Foula (HT).
        [Theory]
        [InlineData(651409.903, 313177.270, "TG 51409 13177", "TG 5140 1317", "TG 514 131", "651409, 313177")]
        [InlineData(91492.146, 11318.804, "SV 91492 11318", "SV 9149 1131", "SV 914 113", "91492, 11318")]
        [InlineData(395999.668, 1138728.951, "HT 95999 38728", "HT 9599 3872", "HT 959 387", "395999, 1138728")]
        public void BritishGridReferencesTruncate(double x, double y, string ten, string eight, string six, string numbers)
        {
            Assert.Equal(ten, Coord.OSNGToOSGrid(x, y, 10));
            Assert.Equal(eight, Coord.OSNGToOSGrid(x, y, 8));
            Assert.Equal(six, Coord.OSNGToOSGrid(x, y, 6));
            Assert.Equal(numbers, Coord.OSNGToOSNGString(x, y));
        }

        // The Spire of Dublin (O 15904 34671), the grid's true origin 53°30'N 8°W (N 000 500 in
        // OSi/OSNI's description of the Irish Grid), NI_ETRS89_56 above (G).
        [Theory]
        [InlineData(315904, 234671, "O 15904 34671", "O 1590 3467", "O 159 346", "315904, 234671")]
        [InlineData(200000, 250000, "N 00000 50000", "N 0000 5000", "N 000 500", "200000, 250000")]
        [InlineData(193978.359, 359093.692, "G 93978 59093", "G 9397 5909", "G 939 590", "193978, 359093")]
        public void IrishGridReferencesTruncate(double x, double y, string ten, string eight, string six, string numbers)
        {
            Assert.Equal(ten, Coord.OSINGToOSIGrid(x, y, 10));
            Assert.Equal(eight, Coord.OSINGToOSIGrid(x, y, 8));
            Assert.Equal(six, Coord.OSINGToOSIGrid(x, y, 6));
            Assert.Equal(numbers, Coord.OSINGToOSINGString(x, y));
        }

        // The lat/long text reads the grid of the current profile: TP09 and NI_ETRS89_11 from above.
        [Theory]
        [InlineData(0, 530624.974, 178388.464, 51.48936564950, -0.11992557180)]
        [InlineData(1, 323106.133, 384919.018, 54.69726902, -6.09133684)]
        public void LatLongTextIsWgs84OfTheCurrentGrid(int profile, double x, double y, double lat, double lon)
        {
            PUB.Settings = new Config { MapProfile = profile };

            string text = Coord.GridToLatLongString(x, y);
            Assert.Matches(@"^-?\d+\.\d{5}, -?\d+\.\d{5}$", text);
            Assert.Equal(text, Coord.OSNGToLatLongString(x, y));
            string[] parts = text.Split(',');
            double gotLat = double.Parse(parts[0], CultureInfo.InvariantCulture), gotLon = double.Parse(parts[1], CultureInfo.InvariantCulture);
            Assert.InRange(Metres(gotLat, gotLon, lat, lon), 0, 5);
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(0, 3, true)]
        [InlineData(0, 4, true)]
        [InlineData(0, 5, false)]
        [InlineData(0, 8, false)]
        [InlineData(1, 4, true)]
        [InlineData(1, 5, true)]
        [InlineData(1, 8, true)]
        [InlineData(1, 0, false)]
        [InlineData(1, 3, false)]
        public void CoordSysBelongsToItsMapProfile(int profile, int coordSysId, bool expected)
        {
            PUB.Settings = new Config { MapProfile = profile, CoordSysId = coordSysId };

            Assert.Equal(expected, Coord.IsCoordSysInCurrentMapProfile());
        }
    }
}
