/*
 * Drives the app through a test host against a tracking server that each test opens and disposes.
 * Each test opens the Devices or Tracker tab, reaches a device's screen and acts on it as a user
 * would. Each checks the result in the UI, the local database, the server's files or the reloaded
 * device. OpenFromPopup is the path into the Positions and Edit screens. Alpha re-reads the device
 * on every call, so each check sees its current state rather than a stale copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Xunit;
using ZalreDor.Common;
using static ZalreDor.Tests.AppHost;
using static ZalreDor.Tests.MenuTests;

namespace ZalreDor.Tests
{
    /// <summary>A tracked device's Positions and Edit screens, reached from the Devices tab's popup.</summary>
    public class TrackedDeviceTests
    {
        /// <summary>
        /// Taps the first ImageButton found in the host's list views to open the popup, then picks
        /// the named item. RunUntilIdle lets the chosen screen become Host.Current before the
        /// caller asserts on it.
        /// </summary>
        static void OpenFromPopup(string item)
        {
            Tap(Host.ListViews().OfType<ImageButton>().First());
            Host.Popup.Click(item);
            Host.RunUntilIdle();
        }

        /// <summary>
        /// Single throws unless exactly one device has braririoID "S7", so every test relies on
        /// that one device being loaded.
        /// </summary>
        static Device Alpha()
        {
            return PUB.TrackerEntities.GetDevices().Single(d => d.braririoID == "S7");
        }

        [Fact]
        public void PositionsAreNewestFirstWithTheTimeSinceTheRowAbove()
        {
            long now;
            // TrackingServer supplies the reference time; every expected timestamp below is an
            // offset back from it.
            using (var server = TrackingServer(out now))
            {
                OpenDevicesTab(server);
                OpenFromPopup("Positions");

                Assert.IsType<PositionsActivity>(Host.Current);
                var table = (ViewGroup)View("@positions_table_layout");
                // Turns each table row into an array of its cell texts; rows[0] is the header and
                // the data rows follow.
                var rows = Enumerable.Range(0, table.ChildCount).Select(i => (ViewGroup)table.GetChildAt(i))
                    .Select(r => Enumerable.Range(0, r.ChildCount).Select(i => ((TextView)r.GetChildAt(i)).Text).ToArray()).ToList();
                Assert.Equal(new[] { "Position", "When", "Time Diff", "Type" }, rows[0]);
                // Formats a record's time in local time. For example, when(600) is now minus 600
                // seconds, ten minutes earlier.
                Func<long, string> when = ago => DateTimeOffset.FromUnixTimeSeconds(now - ago).LocalDateTime.ToString("HH:mm:ss dd/MM/y");
                Assert.Equal(new[] { when(600), when(1800), when(5400) }, rows.Skip(1).Select(r => r[1]));
                // Each Time Diff is the gap to the row above, and the top row has none, so it
                // shows 0m. 1800−600 = 1200 s shows as 20m, and 5400−1800 = 3600 s shows as 1h.
                Assert.Equal(new[] { "0m", "20m", "1h" }, rows.Skip(1).Select(r => r[2]));
                Assert.Equal(new[] { "OK", "", "" }, rows.Skip(1).Select(r => r[3]));
                // The top row matches the last point in history, so history is kept oldest first
                // and the table shows it reversed.
                Assert.Equal(Coord.OSNGToOSGrid(Alpha().history.points.Last().x, Alpha().history.points.Last().y, 10), rows[1][0]);
            }
        }

        [Fact]
        public void EditSavedOnBackIsInTheDatabaseAndOnTheServer()
        {
            using (var server = TrackingServer(out _))
            {
                OpenDevicesTab(server);
                OpenFromPopup("Edit");
                // The trailing space is typed on purpose; the asserts expect "Alpha Team", so the
                // name is trimmed before it is stored.
                Type("@edit_deviceName", "Alpha Team ");
                Type("@edit_trailWidth", "4");
                Type("@edit_lineOpacity", "60");
                Tap("@cb_IconFill");
                // Spinner index 3 is expected to store "Dash Dot".
                Select("@spinner_lineStyle", 3);
                // There is no save button; pressing Back alone must commit the edit.
                Host.Back();
                Host.RunUntilIdle();

                Assert.IsType<MenuActivity>(Host.Current);
                Assert.NotNull(Host.FindView("Alpha Team"));
                Schema.Devices row = TrackerData.db.Table<Schema.Devices>().Single(d => d.DeviceID == "S7");
                Assert.Equal(Tuple.Create("Alpha Team", 4, 60, "Dash Dot", 0), Tuple.Create(row.DeviceName, row.LineWidth, row.LineOpacity, row.LineDashStyle, row.IconFill));
                // Reads the first Device element the server now holds, which is expected to carry
                // the edited values.
                XElement held = XElement.Load(server.File("tracking/team.xml")).Elements("Device").First();
                Assert.Equal(new[] { "Alpha Team", "4", "60", "Dash Dot", "false" },
                    new[] { "TrackerName", "TrailWidth", "TrailOpacity", "TrailLineType", "TRACKER_FILL" }.Select(e => (string)held.Element(e)));

                // After the restart the name comes from stored data, not memory.
                AppHost.Restart();
                Assert.Equal("Alpha Team", Alpha().name);
            }
        }

        [Fact]
        public void EveryEditInOneSessionReachesTheServer()
        {
            using (var server = TrackingServer(out _))
            {
                OpenDevicesTab(server);
                // Checks the server after every edit, so uploads must keep working after the first
                // one in a session.
                foreach (string name in new[] { "A1", "A2", "A3", "A4" })
                {
                    OpenFromPopup("Edit");
                    Type("@edit_deviceName", name);
                    Host.Back();
                    Host.RunUntilIdle();
                    Assert.Equal(name, (string)XElement.Load(server.File("tracking/team.xml")).Element("Device").Element("TrackerName"));
                }
            }
        }

        [Fact]
        public void AfterARestartOnlyRecordsInsideTheHistoryWindowAreRead()
        {
            long now;
            using (var server = TrackingServer(out now))
            {
                string records = server.File("tracking/SPOT/S7.txt");
                // Puts a record 30 hours old ahead of the existing ones.
                File.WriteAllLines(records, new[] { "id=5|time=" + (now - 30 * 3600) + "|lat=53.7|lon=-1.5|type=TRACK" }.Concat(File.ReadAllLines(records)));
                OpenTrackerTab(server);
                Type("@txtTrackerHistory", "48");
                Tap("Save");
                // Stopping and starting again makes the tracker re-read records with the 48-hour
                // window, which takes in the old record: four points.
                Tap("@btnTrackerStartStop");
                Tap("@btnTrackerStartStop");
                Assert.Equal(4, Alpha().history.points.Count);

                // With a 3-hour window, the restart drops the 30-hour record and leaves three.
                PUB.Settings.TrackerHistory = 3;
                PUB.SaveConfig();
                AppHost.Restart();
                Assert.Equal(3, Alpha().history.points.Count);
            }
        }

        [Fact]
        public void MarkerColourAlsoSetsTheTrailAndLineColourOnlyTheTrail()
        {
            using (var server = TrackingServer(out _))
            {
                OpenDevicesTab(server);
                OpenFromPopup("Edit");

                Tap("@imageView_marker");
                Host.ColorChooser(Android.Graphics.Color.ParseColor("#112233").ToArgb());
                // Choosing a marker colour sets both the icon colour and the trail colour.
                Assert.Equal(Tuple.Create("#112233", "#112233"), Tuple.Create(Alpha().iconColour, Alpha().trailColour));
                Tap("@text_lineColor");
                Host.ColorChooser(Android.Graphics.Color.ParseColor("#445566").ToArgb());
                Assert.Equal(Tuple.Create("#112233", "#445566"), Tuple.Create(Alpha().iconColour, Alpha().trailColour));
            }
        }
    }
}
