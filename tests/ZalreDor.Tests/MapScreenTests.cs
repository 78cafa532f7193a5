/*
 * Runs the app with or without a blue 2 km map package around a point near Leeds, feeds GPS fixes
 * and reads a screenshot pixel to tell whether something was drawn. StartWithMap replaces the
 * settings before converting the position, so the grid square comes from the default profile. The
 * last test records a track through the menu and checks it both in memory and after reloading from
 * disk.
 */
using System.IO;
using System.Linq;
using Android.App;
using Xunit;
using ZalreDor.Common;
using Color = System.Drawing.Color;

namespace ZalreDor.Tests
{
    public class MapScreenTests
    {
        // A 2 km square of British National Grid around this GPS position (near Leeds).
        const double Lat = 53.8, Lon = -1.55;

        static void StartWithMap()
        {
            AppHost.Start(() =>
            {
                PUB.Settings = new Config();
                var centre = new Point(Lon, Lat);
                AppHost.WriteMxsPackage(AppHost.MapsFolder, "leeds", "P-LEEDS",
                    centre.x - 1000, centre.y - 1000, centre.x + 1000, centre.y + 1000, AppHost.Png(8, 8, Color.Blue));
            });
        }

        [Fact]
        public void ActivatedMapIsDrawnAroundTheUsersPosition()
        {
            StartWithMap();
            // A map is drawn only once its key is activated. The fix is 0.001° north, about 110 m,
            // so it is still well inside the square.
            AppHost.Activate("P-LEEDS");
            AppHost.Gps(Lat + 0.001, Lon);

            Assert.NotNull(PUB.locator.cur_location);
            Assert.Equal(Color.Blue.ToArgb(), AppHost.ShotPixel());
        }

        [Fact]
        public void MapThatIsNotActivatedIsNotDrawn()
        {
            StartWithMap();

            Assert.NotEqual(Color.Blue.ToArgb(), AppHost.ShotPixel());
        }

        [Fact]
        public void PointWhoseOccupantsAreNotANumberIsStillDrawn()
        {
            AppHost.Start();
            AppHost.Gps(Lat, Lon);
            // The occupants value "3-4" is not a number, yet the POI is still drawn in red under
            // the fix.
            PUB.Entities.Add(new POI(new Point(Lon, Lat), "Hut", "") { occupants = "3-4" });

            Assert.Equal(Color.Red.ToArgb(), AppHost.ShotPixel());
        }

        [Fact]
        public void FixesWhileRecordingEndAsAGpxRoute()
        {
            AppHost.Start();
            AppHost.Gps(Lat, Lon);
            Host.ClickMenu("Record Track");
            for (int i = 1; i <= 3; i++)
                AppHost.Gps(Lat + i * 0.001, Lon);
            Host.ClickMenu("Stop Recording");

            string gpx = Directory.GetFiles(PUB.Settings.UserDataFolder, "track_*.gpx").Single();
            Route route = PUB.Entities.GetRoutes().Single();
            // The route keeps the name of the track_*.gpx file that was written for it.
            Assert.Equal(Path.GetFileNameWithoutExtension(gpx), route.filename);
            Assert.Equal(new[] { 1, 2, 3 }.Select(i => Lat + i * 0.001), route.points.Select(p => p.lat));

            PUB.LoadEntities(PUB.Settings.UserDataFolder);
            // Reloading from disk gives back the same three points.
            Assert.Equal(3, PUB.Entities.GetRoutes().Single().points.Count);
        }
    }
}
