/*
 * Adds points of interest through the main screen's Add Point dialog for SARMAN and VPRS
 * incidents, then checks the stored records, the map drawing and the GPX file pushed to the test
 * server. StartAt writes the config before the app starts, activates one feature and then gives a
 * GPS position, having first shown that Add Point is refused without one. AddPoint fills the
 * dialog from short step strings and saves. Pushed then polls the server's inbound file, named
 * from the token INC7 and device name phone, until it holds a given text. The sync type passed in
 * decides when points go out: 1 pushes on save, 2 waits for Sync Now and 0 sends on the timer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Xunit;
using ZalreDor.Common;
using Bitmap = System.Drawing.Bitmap;

namespace ZalreDor.Tests
{
    /// <summary>Points of interest added from the main screen's menu where the user stands.</summary>
    public class PointsTests
    {
        const double Lat = 53.8, Lon = -1.55;
        /// <summary>
        /// GPX 1.1 namespace, needed to find the poi and bap elements of the pushed file.
        /// </summary>
        static readonly XNamespace G = "http://www.topografix.com/GPX/1/1";

        /// <summary>Starts the app with these settings, activated for the feature, at a fix.</summary>
        static void StartAt(TestServer server, string incidentType, int syncType, string feature)
        {
            AppHost.Start(() =>
            {
                // The config is replaced and saved inside the start callback so the app reads
                // these values when it starts.
                PUB.Settings = new Config { IncidentType = incidentType, VPRSSyncType = syncType, SARMANToken = "INC7", ServerAddress = server.Address };
                PUB.SaveConfig();
            });
            Activation.ActDeviceName = "phone";
            AppHost.Activate(feature);
            // Before any GPS position, clicking Add Point throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Host.ClickMenu("Add Point"));
            AppHost.Gps(Lat, Lon);
        }

        /// <summary>Add Point, then each step: "@id=text" types into a field, any other taps the view of that text; then Save.</summary>
        static void AddPoint(params string[] steps)
        {
            Host.ClickMenu("Add Point");
            foreach (string step in steps)
            {
                // Only an = after the first character makes a typing step. So "@txtPoiName= "
                // types a single space, while a step like "Type 2" is tapped.
                int eq = step.IndexOf('=');
                if (eq > 0)
                    Host.Type(Host.FindView(step.Substring(0, eq)), step.Substring(eq + 1));
                else
                    Host.Tap(Host.FindView(step));
            }
            Host.Dialog.Press("Save");
            Host.RunUntilIdle();
        }

        /// <summary>The pushed points file once it holds the text, read from the server's SARMAN folder.</summary>
        static XDocument Pushed(TestServer server, string contains)
        {
            string file = server.File("sarman/INC7/inbound_phone.gpx");
            // The push happens off the UI thread, so this waits up to 20 seconds for the file to
            // exist and contain the text. The failure message names the missing text.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(file) && File.ReadAllText(file).Contains(contains), 20000), "not pushed: " + contains);
            return XDocument.Load(file);
        }

        [Fact]
        public void SarmanPointIsSavedWithTheNextIdDrawnPushedOnSaveAndKept()
        {
            using (var server = new TestServer())
            {
                StartAt(server, "SARMAN", 1, "SARMAN");

                // A name of one space is refused with a toast and nothing reaches the database.
                AddPoint("@txtPoiName= ", "@txtPoiNote=no name");
                Assert.Contains("Please enter a name for the point.", Host.Toasts);
                Assert.Empty(SARMANData.LoadPOIsFromDatabase());

                AddPoint("@txtPoiName=Hut", "@txtPoiNote=door open");
                Pushed(server, "Hut");
                AddPoint("@txtPoiName=Stile");

                // IDs are given in save order, 1 then 2.
                Assert.Equal(new[] { "1 Hut", "2 Stile" }, SARMANData.LoadPOIsFromDatabase().Cast<POI>().Select(p => p.id + " " + p.name));
                POI hut = PUB.Entities.GetPOIs().First();
                // The point sits at the GPS position, and a SARMAN point has incident type 0.
                Assert.Equal(new[] { Lat, Lon, 0 }, new[] { hut.point.lat, hut.point.lon, hut.incidenttype });
                string shot = Path.Combine(AppHost.Home, "shot.png");
                // The point is drawn in red at the middle of a 400 by 400 shot, pixel 200,200.
                Assert.True(Host.Shot(shot, 400, 400));
                using (var bitmap = new Bitmap(shot))
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), bitmap.GetPixel(200, 200).ToArgb());
                // Waiting for Stile means the file holds both points, with Hut first and its note
                // as desc.
                XElement poi = Pushed(server, "Stile").Descendants(G + "poi").First();
                Assert.Equal("Hut", (string)poi.Element(G + "name"));
                Assert.Equal("door open", (string)poi.Element(G + "desc"));

                // After a restart both points are read back in order.
                AppHost.Restart();
                Assert.Equal(new[] { "Hut", "Stile" }, PUB.Entities.GetPOIs().Select(p => p.name));
            }
        }

        [Fact]
        public void VprsPointGetsTheNextNameAndReachesTheServerOnSaveAndOnTheTimer()
        {
            using (var server = new TestServer())
            {
                StartAt(server, "VPRS", 1, "VPRS");

                AddPoint("@txtPoiOccupants=many");
                // Occupants must be a number with an optional plus, so many is refused.
                Assert.Contains("Occupants must be a number, e.g. 3 or 3+.", Host.Toasts);
                AddPoint("@txtPoiOccupants=3+", "@txtPoiContactName=Ann", "@txtPoiPostCode=LS1 1AA", "Type 2");
                Pushed(server, "VPRS1");
                AddPoint("@txtPoiOccupants=1", "Type 3");

                XElement[] baps = Pushed(server, "VPRS2").Descendants(G + "bap").ToArray();
                // A missing contact name and post code read as empty strings, which leaves
                // trailing spaces in the second joined entry. Type 2 gives yellow.png and Type 3
                // gives green.png.
                Assert.Equal(new[] { "VPRS1 yellow.png 2 3+ Ann LS1 1AA", "VPRS2 green.png 3 1  " },
                    baps.Select(b => string.Join(" ", new[] { "name", "sym", "type", "occupants", "contactName", "postCode" }.Select(n => (string)b.Element(G + n)))));

                // Timed sync (type 0) from the next start: an interval of 0 sends on the first tick.
                PUB.Settings.VPRSSyncType = 0;
                PUB.Settings.VPRSSyncMinutes = 0;
                PUB.SaveConfig();
                // The old file is deleted so that only the timer's send can make it appear again
                // after the restart.
                File.Delete(server.File("sarman/INC7/inbound_phone.gpx"));
                AppHost.Restart();
                // The device name is set again after the restart so the timer's push still goes to
                // inbound_phone.gpx.
                Activation.ActDeviceName = "phone";
                try
                {
                    Assert.Equal(new[] { "Ann", "" }, Pushed(server, "VPRS2").Descendants(G + "contactName").Select(n => n.Value));
                }
                finally
                {
                    // a send under way starts the timer again, to count down from here
                    PUB.vprs.TimerSecondsDefault = int.MaxValue;
                    PUB.vprs.VPRSSyncTimer.Stop();
                }
            }
        }

        [Fact]
        public void PointsArePushedWithDecimalPointsInACommaLocale()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. Setting the default culture as well reaches
            // threads started later, such as the push.
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var server = new TestServer())
                {
                    StartAt(server, "SARMAN", 1, "SARMAN");
                    AddPoint("@txtPoiName=Hut");
                    // The latitude must still be written as 53.8, with a point.
                    Assert.Equal("53.8", (string)Pushed(server, "Hut").Descendants(G + "poi").Single().Attribute("lat"));

                    // Switching to VPRS in the same session checks the bap writer too.
                    PUB.Settings.IncidentType = "VPRS";
                    AppHost.Activate("VPRS");
                    AddPoint("@txtPoiOccupants=2");
                    Assert.Equal("-1.55", (string)Pushed(server, "VPRS1").Descendants(G + "bap").First().Attribute("lon"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                // The default culture is reset to null so later tests use the system culture.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public void SyncNowPushesTheVprsPointsWhenTheyAreSyncedManually()
        {
            using (var server = new TestServer())
            {
                // Sync type 2 means saving does not push, as the missing file shows.
                StartAt(server, "VPRS", 2, "VPRS");
                AddPoint("@txtPoiOccupants=2");
                Assert.False(File.Exists(server.File("sarman/INC7/inbound_phone.gpx")));

                MenuTests.OpenMenu();
                Host.SelectTab("Points");
                AppHost.Tap("Sync Now");
                Pushed(server, "VPRS1");
            }
        }
    }
}
