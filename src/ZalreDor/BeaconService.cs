/*
 * Periodically reports the device's location to a web endpoint and keeps a local backlog of
 * reports that failed to send. A one-second timer counts TimerSeconds down from the configured
 * interval in minutes times sixty, and updates the status view and map on each tick. At zero it
 * stops, sends the current fix through SendBeaconData, retries stored backlog records through
 * CheckBacklog, then resets the count and restarts. SendBeaconDataToServer builds the GET query
 * and saves new points through BeaconData when they fail, while backlog retries are only marked
 * for deletion when they succeed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using ZalreDor.Common;
using Android.Widget;
using Math = System.Math;
using Color = Android.Graphics.Color;
using Point = ZalreDor.Common.Point;
using System.Runtime.CompilerServices;

namespace ZalreDor
{
    public class BeaconService
    {
        /// <summary>
        /// Set to false here and in the constructor; nothing in this class sets it to true.
        /// </summary>
        public bool IsBeaconRunning = false;
        /// <summary>
        /// Static, so every instance shares one paint, and each constructor call rebuilds it.
        /// </summary>
        private static Paint RouteColor = null;
        /// <summary>
        /// Tick length in milliseconds: one second, so each decrement of TimerSeconds is one real
        /// second.
        /// </summary>
        private int TimerInterval = 1000;
        public Timer BeaconSendDataTimer;
        /// <summary>
        /// Evaluated once when the instance is created; for example, a BeaconInterval of 5 gives
        /// 300 ticks between sends.
        /// </summary>
        public int TimerSecondsDefault = PUB.Settings.BeaconInterval * 60;
        /// <summary>
        /// Seconds left before the next send; decremented on each tick and shown in the status
        /// text.
        /// </summary>
        public int TimerSeconds;

        public BeaconService(Context context)
        {
            RouteColor = new Paint();
            // Alpha 100 of 255 gives a translucent blue.
            RouteColor.SetARGB(100, 0, 0, 255);
            RouteColor.StrokeWidth = 3;
            RouteColor.StrokeJoin = Paint.Join.Round;
            IsBeaconRunning = false;

            // The tables are created before any backlog load or save can run.
            BeaconData.CreateDatabaseTables();

            // set up the send data with interval timer
            BeaconSendDataTimer = new Timer();
            BeaconSendDataTimer.Interval = TimerInterval;
            BeaconSendDataTimer.Elapsed += BeaconSendDataTimer_Elapsed;
            // The timer is configured here but not started; once Start is called, the first send
            // comes a full interval later.
            TimerSeconds = TimerSecondsDefault;
        }

        private void BeaconSendDataTimer_Elapsed (object sender, ElapsedEventArgs e)
        {
            // Clamped at zero so the countdown never goes negative.
            if (TimerSeconds > 0)
            {
                TimerSeconds--;
            }

            var txview = PUB.BeaconStatus;
            // The text is built here so the posted lambda shows this tick's value.
            string status = "TraceR: Running (" + TimerSeconds.ToString() + "s)";
            // The timer runs on a worker thread: the status view is changed on the UI thread.
            new Handler(Looper.MainLooper).Post(() =>
            {
                txview.Text = status;
                txview.SetTextColor(Color.LightGreen);
            });

            // PostInvalidate can be called from a non-UI thread; it queues the map redraw for the
            // UI thread.
            PUB.MapView.PostInvalidate();

            Log.Write("TraceR: Timer Seconds = " + TimerSeconds.ToString(), null);

            if (TimerSeconds <= 0)
            {
                try
                {
                    // System.Timers.Timer keeps firing every interval on pool threads, so it is
                    // stopped first; otherwise ticks would keep running while the send and backlog
                    // requests are in progress, and each request may wait up to 20 s.
                    BeaconSendDataTimer.Stop();

                    Log.Write("TraceR: BeaconSendDataTimer_Elapsed interval = " + PUB.Settings.BeaconInterval.ToString(), null);

                    // send the data
                    SendBeaconData("");

                    // check the backlog and send any waiting data
                    CheckBacklog();

                    // restart the timer
                    TimerSeconds = TimerSecondsDefault;
                    // Re-applies the one-second tick; after Start, the count runs down from the
                    // default value again.
                    BeaconSendDataTimer.Interval = TimerInterval;

                    BeaconSendDataTimer.Start();

                    Log.Write("TraceR: BeaconSendDataTimer_Elapsed Timer restarted. Interval = " + PUB.Settings.BeaconInterval.ToString() +
                        " | TimerSeconds = " + TimerSecondsDefault.ToString(), null);
                }
                catch (Exception ex)
                {
                    // restart the timer
                    TimerSeconds = TimerSecondsDefault;
                    // Restarts even on failure, so an exception from the send or the backlog pass
                    // does not stop the beacon for good.
                    BeaconSendDataTimer.Interval = TimerInterval;

                    BeaconSendDataTimer.Start();
                    Log.Write("TraceR: BeaconSendDataTimer_Elapsed Exception Occurred but timer restarted. Interval = " + PUB.Settings.BeaconInterval.ToString() +
                        " | TimerSeconds = " + TimerSecondsDefault.ToString(), ex);
                }
            }
        }

        /// <summary>
        /// Reads the current fix, stamps it with the battery level and sends it as a TRACK point;
        /// without a fix it only warns and saves nothing to the backlog, and any exception becomes
        /// a toast and a log entry.
        /// </summary>
        public void SendBeaconData(string optionalMessage = "")
        {
            try
            {
                // Both the locator and its current location must exist; otherwise no point is
                // built.
                if (PUB.locator != null && PUB.locator.cur_location != null)
                {
                    Log.Write("TraceR: SendBeaconData called " + PUB.locator.cur_location.epoch.ToString("0") + " " + PUB.locator.cur_location.lat.ToString() + " " + PUB.locator.cur_location.lon.ToString(), null);

                    // Getting the Device Battery Level
                    IntentFilter filter = new IntentFilter(Intent.ActionBatteryChanged);
                    // Passing a null receiver returns the last sticky battery broadcast without
                    // registering a listener.
                    Intent battery = Application.Context.RegisterReceiver(null, filter);
                    int level = battery.GetIntExtra(BatteryManager.ExtraLevel, -1);
                    int scale = battery.GetIntExtra(BatteryManager.ExtraScale, -1);
                    // Percentage from level and scale; for example, level 45 of scale 50 gives 90,
                    // which is floored and stored as text on the location.
                    PUB.locator.cur_location.battery = Math.Floor(level * 100.0 / scale).ToString();

                    Point pt = new Point(
                        PUB.Settings.BeaconDeviceID,                               // id
                        PUB.Settings.BeaconPin,                                    // pin
                        PUB.locator.cur_location.time,                             // time
                        "TRACK",                                                   // type
                        optionalMessage,
                        PUB.locator.cur_location.battery,                          // battery
                        PUB.locator.cur_location.lon, PUB.locator.cur_location.lat,         // lon, lat
                        PUB.locator.cur_location.accuracy,                         // accuracy
                        PUB.locator.cur_location.altitude,                         // Altitude
                        PUB.locator.cur_location.speed                             // Speed
                    );

                    // Sends through the shared PUB.beacon instance; a failed new point is saved to
                    // the backlog inside that call, which is why the message promises a retry.
                    if (!PUB.beacon.SendBeaconDataToServer(pt))
                    {
                        DoToastMessage("TraceR: Failed to send your location - will retry", ToastLength.Long);
                    }
                }
                else
                {
                    DoToastMessage("TraceR: Unable to send your location, check your GPS settings. You may be inside a building.", ToastLength.Long);
                    Log.Write("TraceR: Unable to send location, check GPS settings. You may be inside a building.", null);
                }
            }
            catch (Exception er)
            {
                DoToastMessage("TraceR: Unable to send your location.", ToastLength.Long);
                Log.Write("TraceR: Unable to send location", er);
            }
        }

        /// <summary>
        /// Loads the stored failed points and resends each with retrying set, so a point that fails
        /// again stays stored and is not saved a second time; points that succeed are marked, and
        /// the marked records are removed after the loop.
        /// </summary>
        public void CheckBacklog()
        {
            EntityCollection backlog = BeaconData.LoadRecordsFromDatabase();

            if (backlog.Count > 0)
            {
                Log.Write("TraceR: Checking backlog [" + backlog.Count.ToString() + " record(s)]", null);

                int idx = 1;
                foreach (BeaconRecord i in backlog)
                {
                    // The counter starts at 1, so the messages read 1 of N through N of N.
                    DoToastMessage("TraceR: Sending backlog record " + idx.ToString() + " of " + backlog.Count, ToastLength.Short);
                    Log.Write("TraceR: Sending backlog record " + idx.ToString() + " of " + backlog.Count, null);

                    // try to send it - if success then delete it for the backlog
                    if (SendBeaconDataToServer(i.point, i, true))
                    {
                        BeaconData.MarkRecordForDeletion(i);
                    }

                    idx++;
                } // foreach

                // clear backlog
                BeaconData.DeleteSentRecords();
            }
            else
            {
                // An empty backlog only logs; nothing is sent or deleted.
                Log.Write("TraceR: Backlog is empty", null);
            }
            return;
        }

        /// <summary>
        /// Toasts must be shown on the UI thread, but callers run on the timer's thread, so the
        /// toast is posted to the main looper.
        /// </summary>
        private void DoToastMessage(string msg, ToastLength length)
        {
            var handler = new Handler(Looper.MainLooper);
            var r = new Java.Lang.Runnable(() => Toast.MakeText(Application.Context, msg, length).Show());
            handler.Post(r);
        }

        /// <summary>
        /// Tries once to send a beacon location message. If it fails and this is a new
        /// record (not 'retrying'), the point is saved to the backlog.
        /// </summary>
        /// <param name="pt">The point to send</param>
        /// <param name="record">The backlog BeaconRecord being retried - only used if 'retrying' is true</param>
        /// <param name="retrying">This is set to true if this is a backlog retry, otherwise if it is a new record it is saved to backlog if it fails</param>
        /// <returns>False if not sent - True if successful</returns>
        public bool SendBeaconDataToServer(Point pt, BeaconRecord record = null, bool retrying = false)
        {
            // The mode is "I" plus the interval in minutes (for example "I 5"), or "L" when the
            // beacon runs in Location mode.
            var mode = "I " + PUB.Settings.BeaconInterval.ToString();
            if (PUB.Settings.BeaconMode == Config.BeaconModeOptions.Location)
                mode = "L";

            if (retrying)
            {
                Log.Write("TraceR: Retrying from backlog: " + pt.epoch.ToString("0") + " | " + pt.lat.ToString() + " | " + pt.lon.ToString(), null);
            }

            // Thirteen placeholders, each filled with an already joined name=value pair.
            string sFmt = "http://exchange.example/MXBeacon/MXBeaconLocation.php?{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}&{9}&{10}&{11}&{12}";
            // Numbers use InvariantCulture so decimals keep a dot on any device locale (51.5, not
            // 51,5); the epoch is printed with no decimals, and backlog becomes True or False.
            string sReqUrl = string.Format(sFmt,
                "device=" + PUB.Settings.BeaconDeviceID,
                "pin=" + PUB.Settings.BeaconPin,                    // pin
                "lat=" + pt.lat.ToString(System.Globalization.CultureInfo.InvariantCulture),
                "lng=" + pt.lon.ToString(System.Globalization.CultureInfo.InvariantCulture),
                "acc=" + pt.accuracy.ToString(System.Globalization.CultureInfo.InvariantCulture),
                "time=" + pt.epoch.ToString("0"),
                "batt=" + pt.battery,
                "alt=" + pt.altitude.ToString(System.Globalization.CultureInfo.InvariantCulture),
                "speed=" + pt.speed.ToString(System.Globalization.CultureInfo.InvariantCulture),
                "msg=" + pt.msgContent,
                "type=" + pt.msgType,
                "mode=" + mode,
                "backlog=" + retrying.ToString()
            );

            // The URL passes through PUB.Redirect before the request is created.
            System.Net.HttpWebRequest request = HttpWebRequest.Create(PUB.Redirect(sReqUrl)) as HttpWebRequest;
            // 20000 ms, so one attempt can block the calling thread for up to 20 s.
            request.Timeout = 20000;
            request.ProtocolVersion = HttpVersion.Version10;
            request.ContentType = "text/html";
            request.Method = "GET";
            // A null proxy sends the request directly and skips system proxy lookup.
            request.Proxy = null;
            // The Host header stays fixed, whatever URL PUB.Redirect returns.
            request.Host = "exchange.example";

            try
            {
                // GetResponse throws WebException for error statuses such as 404 or 500, so those
                // reach the catch block; only other statuses that are not OK reach the else
                // branch.
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    // if 200, we're good - we got through to the server
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // clear the response stream to release connection
                        response.Close();

                        Log.Write("TraceR: SendBeaconDataToServer - HTTPStatus Code ok", null);

                        // Only backlog retries carry a record to mark; new points have nothing
                        // stored yet.
                        if (retrying)
                        {
                            // delete the backlog task
                            BeaconData.MarkRecordForDeletion(record);
                        }

                        // indicate that it was successful
                        return true;
                    }
                    else
                    {
                        // save to backlog, unless this is a backlog retry
                        if (!retrying)
                            BeaconData.SaveRecordToBacklog(pt);

                        // clear the response stream to release connection
                        response.Close();

                        // failed to send
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // if not retrying a backlog task, then save it
                if (!retrying)
                {
                    // Only new points are saved; retries are already in the backlog, so saving
                    // them again would duplicate them.
                    Log.Write("TraceR: SendBeaconDataToServer - Exception sending record - saved to backlog", ex);

                    // save to backlog
                    BeaconData.SaveRecordToBacklog(pt);
                }
                else
                {
                    Log.Write("TraceR: SendBeaconDataToServer - Exception sending record", ex);
                }

                // failed to send
                return false;
            }
        }

        /// <summary>
        /// Formats the current grid position as text for the configured coordinate system; the
        /// argument 10, 8 or 6 separates the grid precisions for each system.
        /// </summary>
        private static string GetPosText()
        {
            string pos = "";
            // Values 0 to 3 use the OSNG formatters and 5 to 8 the OSING ones; 4 and any other
            // value fall through to the lat/long string in default.
            switch (PUB.Settings.CoordSysId)
            {
                case 0:
                    pos = Coord.OSNGToOSNGString(PUB.locator.cur_location.x, PUB.locator.cur_location.y);
                    break;
                case 1:
                    pos = Coord.OSNGToOSGrid(PUB.locator.cur_location.x, PUB.locator.cur_location.y, 10);
                    break;
                case 2:
                    pos = Coord.OSNGToOSGrid(PUB.locator.cur_location.x, PUB.locator.cur_location.y, 8);
                    break;
                case 3:
                    pos = Coord.OSNGToOSGrid(PUB.locator.cur_location.x, PUB.locator.cur_location.y, 6);
                    break;
                case 5:
                    pos = Coord.OSINGToOSINGString(PUB.locator.cur_location.x, PUB.locator.cur_location.y);
                    break;
                case 6:
                    pos = Coord.OSINGToOSIGrid(PUB.locator.cur_location.x, PUB.locator.cur_location.y, 10);
                    break;
                case 7:
                    pos = Coord.OSINGToOSIGrid(PUB.locator.cur_location.x, PUB.locator.cur_location.y, 8);
                    break;
                case 8:
                    pos = Coord.OSINGToOSIGrid(PUB.locator.cur_location.x, PUB.locator.cur_location.y, 6);
                    break;
                default:
                    pos = Coord.GridToLatLongString(PUB.locator.cur_location.x, PUB.locator.cur_location.y);
                    break;
            }

            return pos;
        }
    }
}
