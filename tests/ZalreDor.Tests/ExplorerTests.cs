/*
 * Drives the running app through the AppHost harness the way a user would: menu clicks, tab
 * selection, taps, long taps and dialog buttons. Results are checked in view text, in screenshot
 * pixels, in files on disk and in the folders of a local TestServer. Explorer, Back and Listed
 * move around the screens and read the item list. Uploads and downloads run off the UI thread, so
 * Until keeps pumping the UI queue until a condition holds. WriteSyncFile puts the list of files
 * to fetch on the server under the device's own ID. ServerAddress and MapProfile are set after
 * AppHost.Start, which is where the tests begin with fresh settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Xunit;
using ZalreDor.Common;
using static ZalreDor.Tests.AppHost;
using Color = System.Drawing.Color;

namespace ZalreDor.Tests
{
    /// <summary>The Explorer's maps and routes, file sync and activation, as the user reaches them.</summary>
    public class ExplorerTests
    {
        /// <summary>
        /// The GPS position that the test maps surround and that the fixes report.
        /// </summary>
        const double Lat = 53.8, Lon = -1.55;
        /// <summary>
        /// The fixed host written into every sync item's url. The path after it selects a file
        /// under the server's download folder.
        /// </summary>
        const string Download = "http://download.braririo.com";

        /// <summary>Opens the Explorer from the main screen's menu, on this tab.</summary>
        internal static void Explorer(string tab = "Maps")
        {
            // Letting the queue settle makes sure the Explorer activity exists before its tab is
            // selected.
            Host.ClickMenu("Explorer");
            Host.RunUntilIdle();
            Host.SelectTab(tab);
        }

        static void Back()
        {
            Host.Back();
            Host.RunUntilIdle();
        }

        internal static List<string> Listed()
        {
            var list = (LinearLayout)Host.FindView("@ExplorerItemsLinerLayout");
            // Each item on the current tab is a CheckBox in this layout. The texts come back in
            // display order.
            return Enumerable.Range(0, list.ChildCount).Select(i => ((CheckBox)list.GetChildAt(i)).Text).ToList();
        }

        /// <summary>Runs the UI queue until the work started on other threads has done.</summary>
        static void Until(Func<bool> done)
        {
            // A 20 second limit makes a stuck background task fail with "timed out" instead of
            // hanging the run.
            var stop = DateTime.UtcNow.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < stop, "timed out");
                Host.RunUntilIdle(50, 500);
            }
        }

        internal static void WriteMap(string folder, string name, Color colour)
        {
            // A Point built from longitude and latitude yields grid metres in x and y. The package
            // therefore covers a 2 km square centred on the GPS position.
            var c = new Point(Lon, Lat);
            AppHost.WriteMxsPackage(folder, name, "P-" + name, c.x - 1000, c.y - 1000, c.x + 1000, c.y + 1000, AppHost.Png(8, 8, colour));
        }

        /// <summary>Writes the device's sync file on the server: one (url path, file under the maps folder) pair an item.</summary>
        static void WriteSyncFile(TestServer server, params string[] pathAndDestination)
        {
            var items = new List<Tuple<string, string, string>>();
            // The strings must come in pairs, an even count in all: a url path, then a destination
            // relative to the maps folder. The key uses the url's index, so keys run k0, k2, k4
            // and so on.
            for (int i = 0; i < pathAndDestination.Length; i += 2)
                items.Add(Tuple.Create("k" + i, Download + pathAndDestination[i], AppHost.MapsFolder + pathAndDestination[i + 1]));
            // The file is named by Activation.GetDeviceID(), so the app under test finds its own
            // list.
            Assert.True(SyncFile.Write(server.File("sync/" + Activation.GetDeviceID() + ".sync"), items, AppHost.MapsFolder, out byte[] data));
        }

        static void OpenFileSync()
        {
            Explorer();
            Tap("Synchronise");
            Assert.IsType<FileSyncActivity>(Host.Current);
        }

        [Fact]
        public void MapsTabListsTheProfilesMapsTogglesThemOnTheMapAndDeletes()
        {
            AppHost.Start(() =>
            {
                // Writing the maps before the app starts means they load at startup.
                WriteMap(AppHost.MapsFolder, "leeds", Color.Blue);
                WriteMap(AppHost.MapsFolder, "york", Color.Green);
            });
            AppHost.Activate("P-leeds");
            AppHost.Gps(Lat, Lon);
            // A blue pixel shows that the activated map is drawn under the fix.
            Assert.Equal(Color.Blue.ToArgb(), ShotPixel());

            Explorer();
            var leeds = (CheckBox)Host.FindView("leeds");
            var york = (CheckBox)Host.FindView("york");
            // The activated map's name is black and the map that is not activated is red.
            Assert.Equal(new[] { Android.Graphics.Color.Black.ToArgb(), Android.Graphics.Color.Red.ToArgb() }, new[] { leeds.CurrentTextColor, york.CurrentTextColor });
            // Tapping unchecks the map, and after going back it is no longer drawn.
            Host.Tap(leeds);
            Back();
            Assert.NotEqual(Color.Blue.ToArgb(), ShotPixel());

            Explorer();
            // The hidden state is still there when the Explorer opens again.
            Assert.False(((CheckBox)Host.FindView("leeds")).Checked);
            Host.LongTap(Host.FindView("york"));
            // Confirming the deletion removes the map from the list, from PUB.Maps and from disk.
            // Apart from leeds' own folder, only leeds.mxp remains.
            Host.Dialog.Press("Yes");
            Assert.Equal(new[] { "leeds" }, Listed());
            Assert.Equal(new[] { "leeds" }, PUB.Maps.Select(m => m.Name));
            Assert.Equal(new[] { "leeds.mxp" }, Directory.GetFiles(AppHost.MapsFolder, "*", SearchOption.AllDirectories)
                .Where(f => !f.Contains("/leeds/")).Select(Path.GetFileName));

            // Only the maps of the current profile are listed: these are British.
            PUB.Settings.MapProfile = 1;
            Host.SelectTab("Routes");
            // Leaving the tab and returning rebuilds the list for the new profile. Profile 1 is
            // the Irish grid, so the British maps disappear.
            Host.SelectTab("Maps");
            Assert.Empty(Listed());
        }

        [Fact]
        public void RoutesTabShowsHidesDeletesAndUploadsTheTrackLogsWithTheirCount()
        {
            using (var server = new TestServer())
            {
                AppHost.Start();
                string[] names = { "plan", "track_a", "track_b", "SARMAN" };
                for (int i = 0; i < names.Length; i++)
                {
                    // Each route is a short line running north, shifted 0.005° further east for
                    // each name. Upper-case names are route names and lower-case names are file
                    // names.
                    var points = new List<Point> { new Point(Lon + i * 0.005, Lat), new Point(Lon + i * 0.005, Lat + 0.01) };
                    GPX.SaveRoute(new Route(names[i].ToUpper(), names[i], points), PUB.Settings.UserDataFolder);
                }
                // The restart loads the saved GPX files as entities.
                AppHost.Restart();
                PUB.Settings.ServerAddress = server.Address;
                AppHost.Gps(Lat, Lon);
                Assert.NotEqual(Color.White.ToArgb(), ShotPixel(90));
                Explorer("Routes");
                // The route named SARMAN is not listed with the others.
                Assert.Equal(new[] { "PLAN", "TRACK_A", "TRACK_B" }, Listed());

                Tap("PLAN");
                Back();
                // Once PLAN is hidden the sampled pixel turns white, so PLAN's line was the one
                // covering it.
                Assert.Equal(Color.White.ToArgb(), ShotPixel(90));
                Explorer("Routes");
                Host.LongTap(Host.FindView("PLAN"));
                Host.Dialog.Press("Yes");
                Assert.Equal(new[] { "TRACK_A", "TRACK_B" }, Listed());
                Assert.DoesNotContain("PLAN", PUB.Entities.GetRoutes().Select(r => r.name));
                // Deleting removes both the entity and its GPX file.
                Assert.False(File.Exists(Path.Combine(PUB.Settings.UserDataFolder, "plan.gpx")));

                Tap("Upload");
                Host.Dialog.Press("Yes");
                Until(() => Host.Dialog?.Title == "Sync Successful.");
                Assert.Equal("Successfully uploaded 2 files to the server.", Host.Dialog.Message);
                // The two remaining track logs arrive in the server's gpx folder for this device,
                // and the dialog reports the count.
                Assert.Equal(new[] { "track_a.gpx", "track_b.gpx" }, Directory.GetFiles(server.File("gpx/" + Activation.GetDeviceID())).Select(Path.GetFileName).OrderBy(f => f));
                Host.Dialog.Press("OK");

                // Nothing listens on a free port, so both uploads fail. The button is enabled
                // again afterwards.
                PUB.Settings.ServerAddress = "http://127.0.0.1:" + TestServer.FreePort();
                Tap("Upload");
                Host.Dialog.Press("Yes");
                Until(() => Host.Dialog?.Title == "Sync Failed.");
                Assert.Equal("Failed to upload 2 of 2 files to the server.", Host.Dialog.Message);
                Assert.True(Host.FindView("Upload").Enabled);
            }
        }

        [Fact]
        public void SyncDownloadsMapAndGpxFilesSkipsThoseOfTheRightLengthAndCountsErrors()
        {
            using (var server = new TestServer())
            {
                AppHost.Start();
                PUB.Settings.ServerAddress = server.Address;
                string id = Activation.GetDeviceID();
                // The package is served from the server's download/pkg folder, which matches the
                // /pkg paths in the sync file.
                WriteMap(server.File("download/pkg"), "york", Color.Green);
                Directory.CreateDirectory(server.File("download/outbox/" + id));
                // A GPX file in this device's outbox is fetched too. After the sync it lands in
                // UserDataFolder and the outbox is empty.
                File.WriteAllText(server.File("download/outbox/" + id + "/area.gpx"),
                    "<gpx xmlns=\"http://www.topografix.com/GPX/1/1\"><trk><name>Area A</name><trkseg><trkpt lat=\"53.8\" lon=\"-1.55\"/></trkseg></trk></gpx>");
                // gone.bin does not exist on the server, so it becomes the one counted error.
                WriteSyncFile(server, "/pkg/york.mxp", "/york.mxp", "/pkg/york/york.mxm", "/york/york.mxm", "/pkg/york/york.mxt", "/york/york.mxt",
                    "/pkg/york/tile0.bin", "/york/tile0.bin", "/pkg/gone.bin", "/gone.bin");
                // a tile of the right length is taken as synced; a file of another length is fetched again
                Directory.CreateDirectory(AppHost.MapsFolder + "/york");
                // The zero-filled tile has the server file's length but not its content. It
                // survives the sync, which shows that only the length is compared.
                byte[] tile = new byte[new FileInfo(server.File("download/pkg/york/tile0.bin")).Length];
                File.WriteAllBytes(AppHost.MapsFolder + "/york/tile0.bin", tile);
                // "old" has a different length, so york.mxt is downloaded again.
                File.WriteAllText(AppHost.MapsFolder + "/york/york.mxt", "old");

                OpenFileSync();
                // The list shows the sync file's items in order, followed by the outbox file.
                Assert.Equal("york.mxp | york.mxm | york.mxt | tile0.bin | gone.bin | area.gpx",
                    string.Join(" | ", Enumerable.Range(0, 6).Select(((ListView)Host.FindView("@file_sync_files")).GetItemAtPosition)));
                Assert.Equal("0/6", Text("@file_sync_total_progress"));
                Tap("Sync");
                Until(() => Text("@file_sync_button_cancel") == "Exit");

                // Progress counts all six files, including the skipped one and the failed one.
                Assert.Equal(new[] { "6/6", "1" }, new[] { Text("@file_sync_total_progress"), Text("@file_sync_error_count") });
                Assert.False(Host.FindView("Sync").Enabled);
                foreach (string file in new[] { "york.mxp", "york/york.mxm", "york/york.mxt" })
                    Assert.Equal(File.ReadAllBytes(server.File("download/pkg/" + file)), File.ReadAllBytes(AppHost.MapsFolder + "/" + file));
                Assert.Equal(tile, File.ReadAllBytes(AppHost.MapsFolder + "/york/tile0.bin"));
                Assert.True(File.Exists(PUB.Settings.UserDataFolder + "/area.gpx"));
                Assert.Empty(Directory.GetFiles(server.File("download/outbox/" + id)));
                // A finished sync writes "false" to the device's flag file on the server.
                Assert.Equal("false", File.ReadAllText(server.File("sync/" + id + ".flag")));

                // Exit starts the app again, which loads what was downloaded.
                Tap("Exit");
                Assert.IsType<MainActivity>(Host.Current);
                Assert.Equal(new[] { "york" }, PUB.Maps.Select(m => m.Name));
                Assert.Equal(new[] { "Area A" }, PUB.Entities.GetRoutes().Select(r => r.name));
            }
        }

        [Fact]
        public void CancelledSyncStopsAfterTheCurrentFile()
        {
            using (var server = new TestServer())
            using (var listener = new HttpListener())
            {
                AppHost.Start();
                PUB.Settings.ServerAddress = server.Address;
                // The sync file is read from TestServer when the sync screen opens. Only after
                // that does ServerAddress move to the listener.
                WriteSyncFile(server, "/a.bin", "/a.bin", "/b.bin", "/b.bin");
                OpenFileSync();

                // The downloads go to a server of the test's own, which holds the first file half
                // sent until the test has cancelled.
                listener.Prefixes.Add("http://127.0.0.1:" + TestServer.FreePort() + "/");
                listener.Start();
                PUB.Settings.ServerAddress = listener.Prefixes.Single().TrimEnd('/');
                var halfSent = new ManualResetEventSlim();
                var release = new ManualResetEventSlim();
                // The listener declares 4 bytes, sends 2, flushes and signals, then waits for
                // release before sending the rest. Any later request would be served the same way.
                Task.Run(() =>
                {
                    while (true)
                    {
                        HttpListenerResponse response = listener.GetContext().Response;
                        response.ContentLength64 = 4;
                        response.OutputStream.Write(new byte[] { 1, 2 }, 0, 2);
                        response.OutputStream.Flush();
                        halfSent.Set();
                        release.Wait();
                        response.OutputStream.Write(new byte[] { 3, 4 }, 0, 2);
                        response.Close();
                    }
                });

                Tap("Sync");
                // Waiting here makes sure the cancel lands while the first file is still
                // mid-transfer.
                Assert.True(halfSent.Wait(20000));
                Tap("Cancel");
                Assert.Equal("Cancel Synchronisation?\nSynchronisation will finish after the current file.", Host.Dialog.Message);
                Host.Dialog.Press("Yes");
                // Releasing the rest lets the current file finish, and the cancelled sync then
                // stops before b.bin.
                release.Set();
                Until(() => Host.FindView("Sync").Enabled);

                Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(AppHost.MapsFolder + "/a.bin"));
                Assert.False(File.Exists(AppHost.MapsFolder + "/b.bin"));
                Assert.Equal(new[] { "1/2", "Exit" }, new[] { Text("@file_sync_total_progress"), Text("@file_sync_button_cancel") });
                // A cancelled sync writes no flag file, unlike the finished sync, which writes
                // "false".
                Assert.False(File.Exists(server.File("sync/" + Activation.GetDeviceID() + ".flag")));
            }
        }

        [Fact]
        public void ActivationIsRefusedAndLeavesEveryCheckAsItWas()
        {
            using (var server = new TestServer())
            {
                AppHost.Start();
                // These activations exist before the attempt, and the final checks show that they
                // survive it.
                AppHost.Activate("SARMAN", "P-leeds");
                // nothing listens here: an empty email must be refused before any call
                PUB.Settings.ServerAddress = "http://127.0.0.1:" + TestServer.FreePort();
                Explorer();
                Tap("Activation");
                Tap("Activate");
                Assert.Equal("Please enter your email address.", Host.Dialog.Message);
                Host.Dialog.Press("OK");

                PUB.Settings.ServerAddress = server.Address;
                Host.Type(Host.FindView("@txtActEmail"), "ann@example.org");
                Host.Type(Host.FindView("@txtActPassword"), "secret");
                Host.Type(Host.FindView("@txtActDeviceName"), "phone");
                Tap("Activate");

                // The refusal comes from TestServer and is shown behind the "Activation failed: "
                // prefix, and the Activation screen stays open.
                Assert.Equal("Activation failed: Activation refused: this licence server grants no licences.", Host.Dialog.Message);
                Assert.IsType<ActivationActivity>(Host.Current);
                Assert.False(File.Exists(Activation.ActivationFile));
                Assert.Equal(new[] { true, true, false, false, false, false },
                    new[] { Activation.IsSARMANUser(), Activation.IsActivated("P-leeds"), Activation.IsVPRSUser(), Activation.IsBeaconUser(), Activation.IsTrackerUser(), Activation.IsActivated("P-york") });
                // After the refusal, the entered email, password and device name are cleared.
                Assert.Equal("", Activation.ActEmail + Activation.ActPassword + Activation.ActDeviceName);
            }
        }
    }
}
