/*
 * Calls the app's server functions directly, with no UI, against a TestServer or a port where
 * nothing listens. Routes are saved as GPX and pushed, and tracked devices and their history are
 * fetched into the tracker database. Beacon reports are either stored on the server or kept
 * locally as a backlog when the send fails. Each failing case points the address at
 * TestServer.FreePort, so the connection is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZalreDor.Common;

namespace ZalreDor.Tests
{
    /// <summary>The app's own web calls against the stand-in server.</summary>
    public class ServerTests
    {
        static Route SavedRoute()
        {
            var route = new Route("Walk", "track_walk", new List<Point> { new Point(-1.55, 53.80), new Point(-1.54, 53.81) });
            // The route is first written to the user data folder as track_walk.gpx, the file the
            // push sends.
            GPX.SaveRoute(route, PUB.Settings.UserDataFolder);
            return route;
        }

        [Fact]
        public void PushedRouteIsKeptByTheServerAndUnderTheSarmanToken()
        {
            using (var server = new TestServer())
            {
                AppHost.Start();
                PUB.Settings.ServerAddress = server.Address;
                PUB.Settings.SARMANToken = "INC42";
                Activation.ActDeviceName = "phone";
                Route route = SavedRoute();

                Assert.True(LocatorService.PushRouteToServer(route));

                byte[] local = File.ReadAllBytes(Path.Combine(PUB.Settings.UserDataFolder, "track_walk.gpx"));
                // The same bytes land twice: once under gpx and the device ID, and once under the
                // SARMAN token with the device name phone added to the file name.
                Assert.Equal(local, File.ReadAllBytes(server.File("gpx/" + Activation.GetDeviceID() + "/track_walk.gpx")));
                Assert.Equal(local, File.ReadAllBytes(server.File("sarman/INC42/Tracks/track_walk_phone.gpx")));
            }
        }

        [Fact]
        public void PushFailsWhenTheServerRefuses()
        {
            AppHost.Start();
            PUB.Settings.ServerAddress = "http://127.0.0.1:" + TestServer.FreePort();

            Assert.False(LocatorService.PushRouteToServer(SavedRoute()));
        }

        [Fact]
        public void TrackedDevicesAndHistoryComeFromTheServerIntoTheDatabase()
        {
            using (var server = new TestServer())
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                File.WriteAllText(server.File("tracking/team.xml"),
                    "<Account password=\"pw\"><Device><ID>7</ID><DeviceID>ESN7</DeviceID><CustomerID>3</CustomerID><DeviceType>SPOT</DeviceType>" +
                    "<Category>Team</Category><TrackerName>Alpha</TrackerName><TrailWidth>2</TrailWidth><TrailLineType>DASH</TrailLineType>" +
                    "<TrailColour>#00FF00</TrailColour><TrailOpacity>80</TrailOpacity><DeviceServerID>S7</DeviceServerID><CustomerName>Rescue</CustomerName>" +
                    "<IMG_FILE_PATH></IMG_FILE_PATH><TRACKER_COLOUR>#0000FF</TRACKER_COLOUR><TRACKER_FILL>true</TRACKER_FILL></Device></Account>");
                // The first record is 7200 × 24 seconds, or 48 hours, old, outside the 24-hour
                // history. So only the two at 53.80 and 53.81 are kept, in the history and in
                // DeviceData.
                File.WriteAllLines(server.File("tracking/SPOT/S7.txt"), new[]
                {
                    "id=1|time=" + (now - 7200 * 24) + "|lat=53.79|lon=-1.56|type=TRACK|battery=GOOD",
                    "id=2|time=" + (now - 3600) + "|lat=53.80|lon=-1.55|type=TRACK|battery=GOOD",
                    "id=3|time=" + (now - 600) + "|lat=53.81|lon=-1.54|type=OK|msg=fine|battery=LOW",
                });
                AppHost.Start();
                PUB.Settings.ServerAddress = server.Address;
                PUB.Settings.TrackerUsername = "team";
                PUB.Settings.TrackerPassword = "pw";
                PUB.Settings.TrackerHistory = 24;
                // The tracking flag is set directly, without the timers that the Tracker tab's
                // start enables.
                PUB.tracker.IsTracking = true;

                Device device = TrackerData.GetDeviceAndHistoryFromWeb().Cast<Device>().Single();

                Assert.Equal("Alpha", device.name);
                Assert.Equal("#0000FF", device.iconColour);
                Assert.Equal(new[] { 53.80, 53.81 }, device.history.points.Select(p => Math.Round(p.lat, 5)));
                // The device's current point is the newest record, the OK message.
                Assert.Equal("OK", device.point.msgType);
                Assert.Equal(2, TrackerData.db.Table<Schema.DeviceData>().Count());
                Assert.Equal("Alpha", TrackerData.db.Table<Schema.Devices>().Single().DeviceName);

                // A wrong password yields no devices.
                PUB.Settings.TrackerPassword = "wrong";
                Assert.Empty(TrackerData.GetDeviceAndHistoryFromWeb());
            }
        }

        [Fact]
        public void BeaconReportIsKeptOrGoesToTheBacklog()
        {
            using (var server = new TestServer())
            {
                AppHost.Start();
                PUB.Settings.BeaconDeviceID = "B1";
                PUB.Settings.BeaconPin = "1234";
                PUB.Settings.ServerAddress = server.Address;
                Func<string, Point> report = msg => new Point("B1", "1234", DateTime.UtcNow, "MESSAGE", msg, "77", -1.55, 53.8, 5, 100, 0);

                // A successful send writes the report to beacon/B1.txt with msg and batt fields
                // and leaves no backlog record.
                Assert.True(PUB.beacon.SendBeaconDataToServer(report("hello")));
                string kept = File.ReadAllText(server.File("beacon/B1.txt"));
                Assert.Contains("msg=hello", kept);
                Assert.Contains("batt=77", kept);
                Assert.Empty(BeaconData.LoadRecordsFromDatabase());

                PUB.Settings.ServerAddress = "http://127.0.0.1:" + TestServer.FreePort();
                // A refused send returns false and stores the report, found here by its message
                // lost.
                Assert.False(PUB.beacon.SendBeaconDataToServer(report("lost")));
                Assert.Equal("lost", ((ZalreDor.Common.BeaconRecord)BeaconData.LoadRecordsFromDatabase().Single()).msgContent);
            }
        }
    }
}
