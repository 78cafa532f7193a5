/*
 * Drives the menu screen's Settings, Tracker, Devices, TraceR, Points and About tabs through the
 * shared host. It checks what the screen shows and also what reaches the saved config, the tracker
 * database and the test server. The helpers build on each other. OpenMenu activates features and
 * opens the menu. OpenTrackerTab adds a started app pointed at a server and types the account's
 * credentials. OpenDevicesTab starts and stops tracking once, so the devices are fetched before
 * the Devices tab is shown. Work that finishes on a worker thread is awaited through Toast, which
 * pumps the UI queue.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Xunit;
using ZalreDor.Common;
using static ZalreDor.Tests.AppHost;

namespace ZalreDor.Tests
{
    /// <summary>The menu screen's tabs, driven as the device drives them.</summary>
    public class MenuTests
    {
        /// <summary>Runs the UI queue until the work started on a worker thread has shown its toast.</summary>
        static string Toast(string text)
        {
            // Up to 100 rounds of RunUntilIdle(100) are run, stopping as soon as the text is among
            // the toasts. On timeout the latest toast is returned anyway, so the caller's equality
            // assertion reports what was shown instead.
            for (int i = 0; i < 100 && !Host.Toasts.Contains(text); i++)
                Host.RunUntilIdle(100);
            return Host.Toasts.Last();
        }

        static string Tabs()
        {
            // Single throws unless the screen description has exactly one line starting with
            // "tabs: ". The selected tab is the one in brackets, as in "tabs: [Settings] | About".
            return Host.DescribeScreen().Split('\n').Single(l => l.StartsWith("tabs: ")).Trim();
        }

        internal static void OpenMenu(params string[] activate)
        {
            // Features are activated before the menu opens because the tabs shown depend on them:
            // with none only Settings and About appear, and with Tracker there are four.
            AppHost.Activate(activate);
            Host.ClickMenu("Menu");
            Host.RunUntilIdle();
        }

        /// <summary>
        /// A tracking account on the server: Alpha (SPOT) with three records in the last 90
        /// minutes, Bravo (MOBILE) with one whose battery is 15%.
        /// </summary>
        internal static TestServer TrackingServer(out long now)
        {
            var server = new TestServer();
            now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Builds one Device element of the account XML from its ID, type, tracker name and
            // server ID. Every other field is the same for both devices, including opacity 80 and
            // trail colour #00FF00.
            Func<string, string, string, string, string> device = (id, type, name, serverId) =>
                "<Device><ID>" + id + "</ID><DeviceID>E" + id + "</DeviceID><CustomerID>3</CustomerID><DeviceType>" + type +
                "</DeviceType><Category>Team</Category><TrackerName>" + name + "</TrackerName><TrailWidth>2</TrailWidth>" +
                "<TrailLineType>Dash</TrailLineType><TrailColour>#00FF00</TrailColour><TrailOpacity>80</TrailOpacity><DeviceServerID>" +
                serverId + "</DeviceServerID><CustomerName>Rescue</CustomerName><IMG_FILE_PATH></IMG_FILE_PATH>" +
                "<TRACKER_COLOUR>#0000FF</TRACKER_COLOUR><TRACKER_FILL>true</TRACKER_FILL></Device>";
            // The account file is named after the username typed on the Tracker tab, team, and
            // carries the password pw; a different password gets no devices back.
            File.WriteAllText(server.File("tracking/team.xml"),
                "<Account password=\"pw\">" + device("7", "SPOT", "Alpha", "S7") + device("9", "MOBILE", "Bravo", "M9") + "</Account>");
            // Alpha's three records are 90, 30 and 10 minutes old, all inside the 3-hour history
            // the tracking test saves. The SPOT file is named by the server ID S7, while the
            // MOBILE one below uses the ID 9.
            File.WriteAllLines(server.File("tracking/SPOT/S7.txt"), new[]
            {
                "id=1|time=" + (now - 5400) + "|lat=53.79|lon=-1.56|type=TRACK|battery=GOOD",
                "id=2|time=" + (now - 1800) + "|lat=53.80|lon=-1.55|type=TRACK|battery=GOOD",
                "id=3|time=" + (now - 600) + "|lat=53.81|lon=-1.54|type=OK|msg=fine|battery=GOOD",
            });
            // A numeric battery of 15 is expected to show as battery_low on the Devices tab,
            // beside Alpha's battery_good.
            File.WriteAllLines(server.File("tracking/MOBILE/9.txt"), new[] { "id=4|time=" + (now - 300) + "|lat=53.82|lon=-1.53|type=TRACK|battery=15" });
            return server;
        }

        /// <summary>A tracker user on the menu's Tracker tab, signed in to the server's account.</summary>
        internal static void OpenTrackerTab(TestServer server)
        {
            AppHost.Start();
            // The address is set after start so the Tracker tab's calls reach this server.
            PUB.Settings.ServerAddress = server.Address;
            OpenMenu("Tracker");
            Host.SelectTab("Tracker");
            Type("@txtTrackerUsername", "team");
            Type("@txtTrackerPassword", "pw");
        }

        /// <summary>Tracking started (the devices are fetched) and stopped, then the Devices tab.</summary>
        internal static void OpenDevicesTab(TestServer server)
        {
            OpenTrackerTab(server);
            // The first tap starts tracking, which fetches the devices into the tracker database.
            // The second stops it, so the Devices tab lists them with no timers left running.
            Tap("@btnTrackerStartStop");
            Tap("@btnTrackerStartStop");
            Host.SelectTab("Devices");
        }

        [Fact]
        public void SettingsProfileAndCoordinateSystemAreSavedAndApplied()
        {
            AppHost.Start();
            OpenMenu();
            Assert.Equal("tabs: [Settings] | About", Tabs());
            Assert.False(View("@btnSelectNewDrive").IsShown);
            // The entity collection is kept so the test can show that changing the map profile
            // replaces it.
            EntityCollection entities = PUB.Entities;

            // Choosing profile 1 takes effect at once: the coordinate system buttons change and a
            // new entity collection is loaded.
            Select("@spinnerMapProfile", 1);
            // the UK grid reference is not Irish: WGS84 is chosen, the Irish systems are offered
            Assert.True(((RadioButton)View("@rbWGS84")).Checked);
            Assert.False(View("@rbOSNG").IsShown);
            Assert.NotSame(entities, PUB.Entities);
            Tap("@rbOSI8FigGridRef");
            Tap("@chkEnhLabel");
            // Back leaves the menu for the main screen. The restart then proves that the profile,
            // the coordinate system id 7 set by the tapped button and the enhanced labels were
            // written to the config, not just held in memory.
            Host.Back();
            Host.RunUntilIdle();
            Assert.IsType<MainActivity>(Host.Current);

            AppHost.Restart();
            Assert.Equal(Tuple.Create(1, 7, true), Tuple.Create(PUB.Settings.MapProfile, PUB.Settings.CoordSysId, PUB.Settings.ShowEnhancedLabels));
        }

        [Fact]
        public void NewDriveIsOfferedOnARemovableCardAndTheAppRestartsThere()
        {
            // The card folder is made inside the start callback so the host lists it as the second
            // storage directory, index 1.
            AppHost.Start(() => Directory.CreateDirectory(Path.Combine(AppHost.Home, "storage", "sdcard1")));
            string card = Host.StorageDirs[1];
            // A map is written only on the card, so an explorer listing of just carded shows the
            // app now reads from there.
            ExplorerTests.WriteMap(card + "/Maps", "carded", System.Drawing.Color.Blue);
            OpenMenu();
            Assert.Equal("Maps and data are kept on " + PUB.Settings.Folder, Text("@txtDriveInfo"));

            Tap("Select New Drive");
            Host.Dialog.Press("Yes");
            Host.RunUntilIdle();
            // After confirming, the card's path is tapped in the list of drives. The app then
            // comes back with a single activity on the stack and its user data under
            // card/UserData.
            Tap(card);

            Assert.IsType<MainActivity>(Host.Current);
            Assert.Single(Host.Stack);
            Assert.Equal(card + "/UserData", Config.Load(PUB.ConfigFile).UserDataFolder);
            ExplorerTests.Explorer();
            Assert.Equal(new[] { "carded" }, ExplorerTests.Listed());
        }

        [Fact]
        public void TraceRSettingsNeedAnIntervalAndRecordsAreClearedOnlyWhenStopped()
        {
            AppHost.Start();
            OpenMenu("TraceR");
            Host.SelectTab("TraceR");
            Type("@txtDeviceId", "B1");
            Type("@txtPin", "1234");
            Tap("@rb_location");
            // An empty interval and a non-number are each refused with the same toast. The device
            // ID staying empty shows nothing from the form was saved.
            foreach (string refused in new[] { "", "ten" })
            {
                Type("@txtInterval", refused);
                Tap("Save");
                Assert.Equal("Error: You need to enter a valid interval.", Host.Toasts.Last());
            }
            Assert.Equal("", PUB.Settings.BeaconDeviceID);

            Type("@txtInterval", "10");
            Tap("Save");
            Assert.Equal("TraceR Settings Saved", Host.Toasts.Last());
            // An interval of 10 minutes becomes a default timer of 10 × 60 = 600 seconds, while
            // the config on disk holds the raw 10.
            Assert.Equal(600, PUB.beacon.TimerSecondsDefault);
            Config saved = Config.Load(PUB.ConfigFile);
            Assert.Equal(Tuple.Create("B1", "1234", 10, Config.BeaconModeOptions.Location),
                Tuple.Create(saved.BeaconDeviceID, saved.BeaconPin, saved.BeaconInterval, saved.BeaconMode));

            // a report the server did not take waits in the records
            PUB.Settings.ServerAddress = "http://127.0.0.1:" + TestServer.FreePort();
            // Nothing listens on the free port, so the send fails and the report is stored as the
            // one record the clear step must keep.
            PUB.beacon.SendBeaconDataToServer(new Point("B1", "1234", DateTime.UtcNow, "MESSAGE", "lost", "77", -1.55, 53.8, 5, 100, 0));
            // The running flag is set directly rather than starting TraceR, and that alone makes
            // both Clear and Save refuse.
            PUB.beacon.IsBeaconRunning = true;
            Tap("Clear TraceR Records");
            Assert.Equal("Unable to clear database whilst TraceR is running.", Host.Dialog.Message);
            Host.Dialog.Press("OK");
            Assert.Single(BeaconData.LoadRecordsFromDatabase());
            Tap("Save");
            Assert.Equal("Error: You need to stop TraceR in order to change settings..", Host.Toasts.Last());

            PUB.beacon.IsBeaconRunning = false;
            Tap("Clear TraceR Records");
            Assert.Equal("TraceR Records Cleared", Host.Toasts.Last());
            Assert.Empty(BeaconData.LoadRecordsFromDatabase());
        }

        [Fact]
        public void TrackingFetchesTheDevicesAndTheDatabaseIsClearedOnlyWhenStopped()
        {
            using (var server = TrackingServer(out _))
            {
                OpenTrackerTab(server);
                // 0 and 201 lie just outside the allowed 1 to 200 hours. Each raises the same
                // dialog, which must be dismissed before the next tap.
                foreach (string refused in new[] { "0", "201" })
                {
                    Type("@txtTrackerHistory", refused);
                    Tap("Save");
                    Assert.Equal("History setting needs to be between 1 - 200 hours.", Host.Dialog.Message);
                    Host.Dialog.Press("OK");
                }
                Type("@txtTrackerHistory", "3");
                Type("@txtTrackerInterval", "2");
                Tap("Save");
                Assert.Equal("Settings Saved", Host.Toasts.Last());
                // The username is checked in the saved file, while history 3 and interval 2 are
                // checked on the live settings.
                Assert.Equal(Tuple.Create("team", 3, 2), Tuple.Create(Config.Load(PUB.ConfigFile).TrackerUsername, PUB.Settings.TrackerHistory, PUB.Settings.TrackerTimerInterval));

                // a history that is not a number keeps the saved one
                Type("@txtTrackerHistory", "x");
                // Starting sets the tracking flag and enables both the fetch timer and the map's
                // tracker timer.
                Tap("@btnTrackerStartStop");
                Assert.True(PUB.tracker.IsTracking && PUB.tracker.TrackerFetchDataTimer.Enabled && PUB.MapView.TrackerTimer.Enabled);
                Assert.Equal(3, PUB.Settings.TrackerHistory);
                // Names are sorted before comparing, so the order the devices come back in does
                // not matter.
                Assert.Equal(new[] { "Alpha", "Bravo" }, PUB.TrackerEntities.GetDevices().Select(d => d.name).OrderBy(n => n));
                // the trail colour has the server's opacity, 80%
                Assert.Equal(204, ((Color)PUB.TrackerEntities.GetDevices().First().GetData(Entity.DataNames.linecolor)).a);
                Assert.Equal(Tuple.Create("Stop Tracking", "Tracking"), Tuple.Create(Text("@btnTrackerStartStop"), PUB.TrackerStatus.Text));
                Tap("Clear Tracker Database");
                Assert.Equal("Unable to clear database whilst tracking.", Host.Dialog.Message);
                Host.Dialog.Press("OK");

                // Stopping clears the flag and both timers but keeps the two fetched devices in
                // the database until it is cleared.
                Tap("@btnTrackerStartStop");
                Assert.False(PUB.tracker.IsTracking || PUB.tracker.TrackerFetchDataTimer.Enabled || PUB.MapView.TrackerTimer.Enabled);
                Assert.Equal("Not Tracking", PUB.TrackerStatus.Text);
                Assert.Equal(2, TrackerData.db.Table<Schema.Devices>().Count());
                Tap("Clear Tracker Database");
                Assert.Equal("Database Cleared", Host.Toasts.Last());
                // Clearing empties both the Devices and DeviceData tables as well as the in-memory
                // tracker entities.
                Assert.Equal(0, TrackerData.db.Table<Schema.Devices>().Count() + TrackerData.db.Table<Schema.DeviceData>().Count());
                Assert.Empty(PUB.TrackerEntities);
            }
        }

        [Fact]
        public void DevicesTableShowsEachDeviceSavesItsBoxesAndItsPopupOpensItsScreens()
        {
            using (var server = TrackingServer(out _))
            {
                OpenDevicesTab(server);
                string screen = Host.DescribeScreen();
                Assert.Contains("TextView \"Alpha\"", screen);
                // Alpha is listed above Bravo, judged by their positions in the screen
                // description.
                Assert.True(screen.IndexOf("\"Alpha\"") < screen.IndexOf("\"Bravo\""));
                Assert.Contains("ImageView image battery_good", screen);
                Assert.Contains("ImageView image battery_low", screen);

                // Alpha's show box: hiding a device hides its trail too, in tracker.db
                Tap(Host.ListViews().OfType<CheckBox>().First());
                // S7 is Alpha's server ID. Unticking its show box clears both Show and ShowTracks
                // in the stored row.
                Schema.Devices alpha = TrackerData.db.Table<Schema.Devices>().Single(d => d.DeviceID == "S7");
                Assert.False(alpha.Show || alpha.ShowTracks);

                // Each row has a popup button and the first is Alpha's. Its SMS choice sends an
                // ACTION_SENDTO intent whose body is Track followed by the server ID S7.
                Tap(Host.ListViews().OfType<ImageButton>().First());
                Host.Popup.Click("SMS");
                Host.RunUntilIdle();
                Android.Content.Intent sms = Host.SentIntents.Single();
                Assert.Equal(Tuple.Create(Android.Content.Intent.ActionSendto, "Track S7"), Tuple.Create(sms.Action, sms.GetStringExtra("sms_body")));

                // The last popup button is Bravo's, and Positions opens a screen titled with its
                // name.
                Tap(Host.ListViews().OfType<ImageButton>().Last());
                Host.Popup.Click("Positions");
                Host.RunUntilIdle();
                Assert.Equal("Positions for Bravo", Host.Current.Title);
                Host.Back();
                Host.RunUntilIdle();
                // Tapping the first image view in the list opens the edit screen for Alpha.
                Tap(Host.ListViews().OfType<ImageView>().First());
                Assert.Equal("Editing Device Alpha", Host.Current.Title);
            }
        }

        [Fact]
        public void PointsTabSavesItsChoicesAndSyncsThePointsToTheServer()
        {
            using (var server = new TestServer())
            {
                AppHost.Start();
                PUB.Settings.ServerAddress = server.Address;
                // The token INC42 and the device name phone make up the server path
                // sarman/INC42/inbound_phone.gpx checked below.
                PUB.Settings.SARMANToken = "INC42";
                Activation.ActDeviceName = "phone";
                // A point named Gate is created and the entities reloaded from the user data
                // folder before the menu opens, so Sync Now has a point to send.
                new POI(new Point(-1.55, 53.8), "Gate", "locked");
                PUB.LoadEntities(PUB.Settings.UserDataFolder);
                OpenMenu("SARMAN");
                Host.SelectTab("Points");

                // Every interval enables the sync timer at once, and spinner index 10 gives 10
                // minutes, or 600 seconds. Save then writes sync type 0, 10 minutes and the user
                // Sam.
                Tap("Every interval");
                Assert.True(PUB.vprs.VPRSSyncTimer.Enabled);
                Select("@spinnerMins", 10);
                Assert.Equal(600, PUB.vprs.TimerSecondsDefault);
                Type("@txtUser", "Sam");
                Tap("Save");
                Assert.Equal("VPRS Settings Saved", Host.Toasts.Last());
                Config saved = Config.Load(PUB.ConfigFile);
                Assert.Equal(Tuple.Create(0, 10, "Sam"), Tuple.Create(saved.VPRSSyncType, saved.VPRSSyncMinutes, saved.VPRSUser));
                // Manually stops the timer and is written to the config as type 2 straight away,
                // with no Save.
                Tap("Manually");
                Assert.False(PUB.vprs.VPRSSyncTimer.Enabled);
                Assert.Equal(2, Config.Load(PUB.ConfigFile).VPRSSyncType);
                // the first interval stays chosen when the tab is shown again
                Select("@spinnerMins", 0);
                Host.SelectTab("About");
                Host.SelectTab("Points");
                Host.RunUntilIdle();
                Assert.Equal(0, Config.Load(PUB.ConfigFile).VPRSSyncMinutes);

                // With the network off, Sync Now stops at the No Internet dialog and nothing
                // reaches the server.
                Host.NetworkOn = false;
                Tap("Sync Now");
                Assert.Equal("No Internet", Host.Dialog.Title);
                Host.Dialog.Press("OK");
                Assert.False(File.Exists(server.File("sarman/INC42/inbound_phone.gpx")));

                Host.NetworkOn = true;
                Tap("Sync Now");
                // The send finishes on a worker thread, so Toast pumps the UI queue until its
                // toast appears.
                Assert.Equal("Data Sent to Admin", Toast("Data Sent to Admin"));
                string sent = server.File("sarman/INC42/inbound_phone.gpx");
                Assert.Contains("<name>Gate</name>", File.ReadAllText(sent));
                // The file is deleted so the next check reads only what Sync Now and Close sends.
                File.Delete(sent);
                // Sync Now and Close sends the points, now with insertedBy Sam, and asks through
                // the Close Incident dialog. Toasts are cleared before Yes so the last wait needs
                // a fresh Data Sent toast.
                Tap("Sync Now and Close");
                Assert.Equal("Close Incident", Host.Dialog.Title);
                Assert.Equal("Data Sent", Toast("Data Sent"));
                Assert.Contains("<insertedBy>Sam</insertedBy>", File.ReadAllText(sent));
                Host.Toasts.Clear();
                Host.Dialog.Press("Yes");
                Assert.Equal("Data Sent", Toast("Data Sent"));
            }
        }

        [Fact]
        public void MenuAskedForTheDevicesOpensOnTheDevicesTab()
        {
            AppHost.Start();
            AppHost.Activate("Tracker");
            // An intent with the SelectedTab extra DevicesView opens the menu on the Devices tab
            // instead of Settings.
            var intent = new Android.Content.Intent(Host.Current, typeof(MenuActivity));
            intent.PutExtra("SelectedTab", "DevicesView");
            Host.Current.StartActivity(intent);
            Host.RunUntilIdle();

            Assert.Equal("tabs: Settings | Tracker | [Devices] | About", Tabs());
        }

        [Fact]
        public void AboutShowsTheManifestVersion()
        {
            AppHost.Start();
            OpenMenu();
            Host.SelectTab("About");
            // the version is read in a background task, which a busy machine may start late
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Polls for up to 10 seconds for a non-empty version text. If it never arrives, the
            // assertion after it fails with the empty text.
            while (Text("@txtVersion") == "" && clock.ElapsedMilliseconds < 10000)
                Host.RunUntilIdle(20);

            Assert.Equal("1.0", Text("@txtVersion"));
        }
    }
}
