/*
 * xUnit tests that drive the TraceR screen through AppHost and Host, then check what a TestServer
 * recorded. The server writes each report it receives as one query-string line in beacon/B1.txt.
 * Every test creates a TestServer in a using block and opens the screen with Open, which wipes the
 * app's files and shared PUB state through AppHost.Start. It then acts with Tap, Answer and Gps.
 * Finally it checks Sent or Reports, Host.Toasts and Backlog, the count of records still in
 * BeaconData's database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Xunit;
using ZalreDor.Common;

namespace ZalreDor.Tests
{
    /// <summary>The TraceR screen and its tracking, against the stand-in server.</summary>
    public class BeaconTests
    {
        /// <summary>
        /// The fix every test uses by default; Info shows it as grid reference SE 29736 33837 with
        /// 5m accuracy, and reports carry it as lat 53.8, lng -1.55.
        /// </summary>
        const double Lat = 53.8, Lon = -1.55;

        /// <summary>A TraceR user with device B1 opens the TraceR screen from the main menu.</summary>
        static void Open(string server, bool fix = true, Action settings = null)
        {
            // Start runs first so activation and the settings below are set on a fresh Config
            // rather than one left by an earlier test.
            AppHost.Start();
            AppHost.Activate("TraceR");
            PUB.Settings.ServerAddress = server;
            PUB.Settings.BeaconDeviceID = "B1";
            PUB.Settings.BeaconPin = "1234";
            PUB.Settings.BeaconOkMsg = "all good";
            // The settings hook runs before the fix and the menu click, so the screen is built
            // with the token or mode already in place.
            settings?.Invoke();
            if (fix)
                AppHost.Gps(Lat, Lon);
            Host.ClickMenu("TraceR");
            Host.RunUntilIdle();
            // Toasts raised while the screen opens are dropped, so the toast assertions see only
            // those from the test's own taps.
            Host.Toasts.Clear();
        }

        static void Tap(string view, bool longPress = false)
        {
            // A short tap and a long tap are different actions here: the SOS and Track buttons
            // send only on a long press.
            if (longPress)
                Host.LongTap(Host.FindView(view));
            else
                Host.Tap(Host.FindView(view));
            // the screen's handlers post from a task at once: a short idle is enough
            Host.RunUntilIdle(100);
        }

        static void Answer(string text)
        {
            // Types into the open dialog's input and confirms it; the screen trims the text, so "
            // hello base " is sent as "hello base".
            Host.Type(Host.Dialog.View, text);
            Host.Dialog.Press("Ok");
            Host.RunUntilIdle(100);
        }

        static string Info { get { return ((Android.Widget.TextView)Host.FindView("@LocationInfo")).Text; } }

        /// <summary>The reports the server keeps for B1, each as its decoded query fields.</summary>
        static List<Dictionary<string, string>> Reports(TestServer server)
        {
            // A missing file means the server received nothing yet and yields an empty list. Each
            // line is split on '&', and each pair only on its first '=', so values may themselves
            // contain '='.
            string file = server.File("beacon/B1.txt");
            return !File.Exists(file) ? new List<Dictionary<string, string>>() : File.ReadAllLines(file)
                .Select(l => l.Split('&').Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]))).ToList();
        }

        static string[] Sent(TestServer server, string extra = null)
        {
            // Builds "type msg", plus a third field when extra is given; with extra "backlog", a
            // retried check-in reads "OK all good True".
            return Reports(server).Select(r => r["type"] + " " + r["msg"] + (extra == null ? "" : " " + r[extra])).ToArray();
        }

        static int Backlog { get { return BeaconData.LoadRecordsFromDatabase().Count; } }

        [Fact]
        public void CheckInAndMessageReachTheServerWithTheFixAndBattery()
        {
            using (var server = new TestServer())
            {
                Open(server.Address);
                Host.BatteryLevel = 42;

                Assert.StartsWith("Grid Ref: SE 29736 33837\nAccuracy: 5m", Info);
                // With no SARMAN token set, the Sign In, Cas Site and Evidence buttons stay
                // hidden.
                Assert.All(new[] { "@BeaconSignIn", "@BeaconCasSite", "@BeaconEvidence" }, v => Assert.False(Host.FindView(v).IsShown));
                Tap("@BeaconCheckin");
                Tap("@BeaconMessage");
                Answer(" hello base ");

                Assert.Equal(new[] { "OK all good", "CUSTOM hello base" }, Sent(server));
                Dictionary<string, string> checkIn = Reports(server)[0];
                // "I 5" is the interval mode field, and backlog "False" marks a report sent live
                // rather than retried from the database.
                Assert.Equal(new[] { "53.8", "-1.55", "5", "42", "1234", "I 5", "False" },
                    new[] { "lat", "lng", "acc", "batt", "pin", "mode", "backlog" }.Select(k => checkIn[k]));
                Assert.Equal(new[] { "Check In / OK Sent.", "Custom Message Sent." }, Host.Toasts);
            }
        }

        [Fact]
        public void NothingIsSentWithoutAFixOrTheDeviceSettings()
        {
            using (var server = new TestServer())
            {
                Open(server.Address, fix: false);

                Assert.StartsWith("Unable to locate you", Info);
                Tap("@BeaconCheckin");
                Tap("@BeaconSOS", true);
                Tap("@BeaconMessage");
                Answer("hello");
                AppHost.Gps(Lat, Lon);
                Tap("Where Am I");
                Assert.StartsWith("Grid Ref: SE 29736 33837", Info);

                // An empty device ID is rejected before any send. Starting tracking then fails
                // with a dialog instead of a toast, and tracking stays off.
                PUB.Settings.BeaconDeviceID = "";
                Tap("@BeaconCheckin");
                Tap("@BeaconTrack", true);

                Assert.Equal(new[]
                {
                    "Unable to send Check In, check your GPS settings. You may be inside a building.",
                    "Unable to send SOS, check your GPS settings. You may be inside a building.",
                    "Unable to send Custom Message, check your GPS settings. You may be inside a building.",
                    "Unable to send Check In, check your Beacon settings under the main menu.",
                }, Host.Toasts);
                Assert.Equal("Invalid username, password or permissions.", Host.Dialog.Message);
                Assert.False(PUB.beacon.IsBeaconRunning);
                Assert.Empty(Reports(server));
                Assert.Equal(0, Backlog);
            }
        }

        [Fact]
        public void SarmanReportsShowWithATokenAndCarryIt()
        {
            using (var server = new TestServer())
            {
                Open(server.Address, settings: () => PUB.Settings.SARMANToken = "INC42");

                Tap("Sign In");
                Tap("Cas Site");
                Tap("Evidence");
                // An empty answer sends nothing and raises the "You need to enter some text."
                // toast; only the second Evidence reaches the server.
                Answer("");
                Tap("Evidence");
                Answer(" gate open ");

                // Each SARMAN report carries the token as its message, and Evidence appends the
                // trimmed text after a '|'.
                Assert.Equal(new[] { "SIGN_IN INC42", "CAS_SITE INC42", "EVIDENCE INC42|gate open" }, Sent(server));
                Assert.Contains("You need to enter some text.", Host.Toasts);
            }
        }

        [Fact]
        public void SosNeedsALongPressAndASecondOneCancelsIt()
        {
            using (var server = new TestServer())
            {
                Open(server.Address);

                // A short tap only shows the long-press hint. The first long press sends SOS and
                // the second sends SOS_Cancel, both with the OK message.
                Tap("@BeaconSOS");
                Assert.Empty(Reports(server));
                Tap("@BeaconSOS", true);
                Tap("@BeaconSOS", true);

                Assert.Equal(new[] { "SOS all good", "SOS_Cancel all good" }, Sent(server));
                Assert.Equal(new[] { "Long press to Activate / Deactivate this feature.", "SOS Sent.", "SOS_Cancel Sent." }, Host.Toasts);
            }
        }

        [Fact]
        public void FailedReportsWaitInTheBacklogUntilTheServerAnswers()
        {
            using (var server = new TestServer())
            {
                // The address points at a port with nothing listening, so every send fails and is
                // kept in the database for a later retry.
                Open("http://127.0.0.1:" + TestServer.FreePort(), settings: () => PUB.Settings.BeaconMode = Config.BeaconModeOptions.Location);

                Tap("@BeaconCheckin");
                Assert.Equal("Failed to send Check In / OK - will retry.", Host.Toasts.Single());
                // tracking starts with the server still down: its report joins the backlog, whose retry fails without a copy
                Tap("@BeaconTrack", true);
                Assert.Equal(new[] { "OK", "TRACK" }, BeaconData.LoadRecordsFromDatabase().Cast<ZalreDor.Common.BeaconRecord>().Select(r => r.msgType));

                PUB.Settings.ServerAddress = server.Address;
                // Stopping tracking with the server back sends "Tracking Stopped" live first. The
                // stored OK and TRACK then follow in stored order, flagged as backlog, leaving the
                // database empty.
                Tap("@BeaconTrack", true);

                Assert.Equal(new[] { "TRACK Tracking Stopped False", "OK all good True", "TRACK Tracking Started True" }, Sent(server, "backlog"));
                Assert.Equal(0, Backlog);
            }
        }

        [Fact]
        public void LocationModeSendsOnAFixBeyondItsAccuracyOnly()
        {
            using (var server = new TestServer())
            {
                Open(server.Address, settings: () => PUB.Settings.BeaconMode = Config.BeaconModeOptions.Location);
                Assert.Equal("Tracking Mode: Location", ((Android.Widget.TextView)Host.FindView("@txtTrackingMode")).Text);

                Tap("@BeaconTrack", true);
                Assert.Equal("TraceR: Running", PUB.BeaconStatus.Text);
                // 0.00002 degrees of latitude is about 2 m, inside the 5 m accuracy, so nothing is
                // sent. The 0.001-degree move, about 111 m, sends one TRACK with an empty message.
                AppHost.Gps(Lat + 0.00002, Lon);
                AppHost.Gps(Lat + 0.001, Lon);
                Tap("@BeaconTrack", true);
                // A fix after stopping sends nothing, which the three-report assertion below
                // shows.
                AppHost.Gps(Lat + 0.002, Lon);

                Assert.Equal(new[] { "TRACK Tracking Started", "TRACK ", "TRACK Tracking Stopped" }, Sent(server));
                Assert.Equal("53.801", Reports(server)[1]["lat"]);
                Assert.Equal("L", Reports(server)[1]["mode"]);
                Assert.Equal("TraceR: Stopped", PUB.BeaconStatus.Text);
                Assert.False(PUB.beacon.BeaconSendDataTimer.Enabled);
            }
        }

        [Fact]
        public void IntervalTrackingSendsWhenTheTimerRunsDown()
        {
            using (var server = new TestServer())
            {
                Open(server.Address);
                // Shortens the countdown to 2 s so the timer's report comes within the 10 s wait
                // below.
                PUB.beacon.TimerSecondsDefault = 2;
                try
                {
                    Tap("@BeaconTrack", true);
                    Assert.True(PUB.beacon.BeaconSendDataTimer.Enabled);
                    // stopped mid-countdown, a second after the timer's report (the server writes none then);
                    // the status text is set on the UI thread, whose queue runs meanwhile
                    var clock = Stopwatch.StartNew();
                    // Polls every 20 ms until the countdown shows 1s and the timer's report has
                    // arrived, giving up after 10 s.
                    while (!(PUB.BeaconStatus.Text == "TraceR: Running (1s)" && Reports(server).Count == 2) && clock.ElapsedMilliseconds < 10000)
                        Host.RunUntilIdle(20);
                    Tap("@BeaconTrack", true);

                    Assert.Equal(new[] { "TRACK Tracking Started", "TRACK ", "TRACK Tracking Stopped" }, Sent(server));
                    Assert.Equal("I 5", Reports(server)[1]["mode"]);
                    Assert.Equal("TraceR: Stopped", PUB.BeaconStatus.Text);
                    Assert.False(PUB.beacon.BeaconSendDataTimer.Enabled);
                }
                finally
                {
                    // Stops the timer even when an assertion fails, so it cannot keep firing after
                    // the test.
                    PUB.beacon.BeaconSendDataTimer.Stop();
                }
            }
        }
    }
}
