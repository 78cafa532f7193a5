/*
 * Runs a full-screen beacon screen whose buttons build location reports and hand them to
 * PUB.beacon for sending, and whose long-pressed track button starts or stops tracking. OnCreate
 * calls SetupForm to inflate the layout and wire the buttons, then shows the current fix. Each
 * report handler follows the same path: it starts a Task that posts the real work back with
 * RunOnUiThread, and it checks the device ID and pin in PUB.Settings and the fix in
 * PUB.locator.cur_location. It then reads the battery percentage from the battery broadcast,
 * writes it into cur_location, and builds a Point that it sends with SendBeaconDataToServer. State
 * is shared through the static PUB object, which holds the settings, the locator's current fix,
 * the beacon object and the status label. ActiveSOS is kept per instance.
 */
using ZalreDor.Common;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using System;
using System.Threading.Tasks;
using System.Timers;

namespace ZalreDor
{
    /// <summary>
    /// Activity shown under the label TraceR. The framework creates each instance and calls
    /// OnCreate, and each instance keeps its own ActiveSOS flag and BeaconTrack reference.
    /// </summary>
    [Activity(Label = "TraceR")]
    public class BeaconActivity : Activity
    {
        /// <summary>
        /// Timer interval for the screen time out (In Miliseconds)
        /// </summary>
        private int TimerInterval = 1000;

        public Timer BeaconSendLocationDataTimer;

        public int TimerSeconds;

        /// <summary>
        /// Computed once, when the activity object is constructed, from the interval setting at
        /// that moment, in seconds: an interval of 5 gives 300. A later change to BeaconInterval
        /// does not update an existing instance.
        /// </summary>
        public int TimerSecondsDefault = (PUB.Settings.BeaconInterval * 60);

        /// <summary>
        /// Assigned in SetupForm. Its Tag string, either Start Tracking or Stop Tracking, is what
        /// BeaconTrack_LongClick compares to choose between starting and stopping, and its colour
        /// filter shows the state.
        /// </summary>
        private ImageButton BeaconTrack;

        /// <summary>
        /// Starts false for each new instance. Every SOS long press that passes the settings and
        /// location checks flips it, so presses alternate between sending SOS and SOS_Cancel.
        /// </summary>
        private bool ActiveSOS;

        #region Events

        /// <summary>
        /// OnCreate
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // SetupForm must run before HandleWhereAmIButtonPress, because that method looks up
            // the LocationInfo view, which only exists after SetContentView inside SetupForm.
            SetupForm();

            HandleWhereAmIButtonPress();
        }

        /// <summary>
        /// Loads the stored beacon records through BeaconData.LoadRecordsFromDatabase and reports
        /// only their count, both to the log and in a long toast, e.g. TraceR: Backlog contains 3
        /// records.
        /// </summary>
        private void GetBacklog()
        {

            EntityCollection beaconData = BeaconData.LoadRecordsFromDatabase();
            int count = beaconData.Count;

            Log.Write(string.Format("TraceR: Backlog contains {0} records", count.ToString()), null);
            Toast.MakeText(this, string.Format("TraceR: Backlog contains {0} records", count.ToString()), ToastLength.Long).Show();
        }

        /// <summary>
        ///  Signs in
        /// </summary>
        private void BeaconSignIn_Click(Object sender, EventArgs e)
        {
            // The Task only moves the start of the work off the click. Everything inside is posted
            // back with RunOnUiThread because it reads and writes views and shows toasts, which
            // must happen on the UI thread.
            Task t = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                    TextView tvLocalInfo = FindViewById<TextView>(Resource.Id.LocationInfo);

                    // Both the beacon device ID and the pin must be non-empty before anything is
                    // sent. With either one blank, the user is pointed at the settings and no
                    // Point is built.
                    if ((PUB.Settings.BeaconDeviceID.Length > 0) && (PUB.Settings.BeaconPin.Length > 0))
                    {
                        // Without a locator or a current fix there is nothing to report, so only
                        // the GPS toast is shown.
                        if (PUB.locator != null && PUB.locator.cur_location != null)
                        {
                            // Refreshes the on-screen details so the user sees the fix that is
                            // about to be sent.
                            tvLocalInfo.Text = GetLocationDetailsText();

                            // Work out battery level
                            IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                            // Passing a null receiver with the battery-changed filter returns the
                            // last sticky battery broadcast without registering anything, which is
                            // how the current level is read on demand.
                            Intent batteryStatus = this.RegisterReceiver(null, ifilter);

                            int level = batteryStatus.GetIntExtra("level", -1);
                            int scale = batteryStatus.GetIntExtra("scale", -1);

                            // The percentage is level scaled to 100 and floored, then stored as
                            // text on the shared fix, so the Point below picks it up. Level 45
                            // with scale 50 gives 90; level 7 with scale 9 gives 77.77, floored to
                            // 77.
                            PUB.locator.cur_location.battery = (Math.Floor((level * 100.0) / scale)).ToString();

                            // Create the point & send
                            Point point = new Point(id: PUB.Settings.BeaconDeviceID,
                                                    pin: PUB.Settings.BeaconPin,
                                                    when: DateTime.UtcNow,
                                                    msgType: "SIGN_IN",
                                                    msgContent: PUB.Settings.SARMANToken,
                                                    battery: PUB.locator.cur_location.battery,
                                                    x: PUB.locator.cur_location.lon,
                                                    y: PUB.locator.cur_location.lat,
                                                    accuracy: PUB.locator.cur_location.accuracy,
                                                    altitude: PUB.locator.cur_location.altitude,
                                                    speed: PUB.locator.cur_location.speed);

                            // SIGN_IN carries SARMANToken as its content, with longitude as x and
                            // latitude as y from the same fix. The boolean result only picks which
                            // toast is shown; nothing in this handler sends again on false.
                            if (PUB.beacon.SendBeaconDataToServer(point, null, false))
                            {
                                Toast.MakeText(this, "Sign In Sent.", ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, "Failed to send Sign In - will retry.", ToastLength.Short).Show();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Unable to send Sign In, check your GPS settings. You may be inside a building.", ToastLength.Short).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Unable to send Sign In, check your Beacon settings under the main menu.", ToastLength.Short).Show();
                    }
                });
            });
            // Start queues the lambda to run off the UI thread and the handler returns at once, so
            // the posted UI work runs after this click event has finished.
            t.Start();
        }

        /// <summary>
        ///  Cas site
        /// </summary>
        private void BeaconCasSite_Click(Object sender, EventArgs e)
        {
            // Same settings check, fix check, battery read and send as the sign-in handler. Only
            // the message type CAS_SITE and the toast wording differ, and it also carries
            // SARMANToken as its content.
            Task t = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                    TextView tvLocalInfo = FindViewById<TextView>(Resource.Id.LocationInfo);

                    if ((PUB.Settings.BeaconDeviceID.Length > 0) && (PUB.Settings.BeaconPin.Length > 0))
                    {
                        if (PUB.locator != null && PUB.locator.cur_location != null)
                        {
                            tvLocalInfo.Text = GetLocationDetailsText();

                            // Work out battery level
                            IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                            Intent batteryStatus = this.RegisterReceiver(null, ifilter);

                            int level = batteryStatus.GetIntExtra("level", -1);
                            int scale = batteryStatus.GetIntExtra("scale", -1);

                            PUB.locator.cur_location.battery = (Math.Floor((level * 100.0) / scale)).ToString();

                            // Create the point & send
                            Point point = new Point(id: PUB.Settings.BeaconDeviceID,
                                                    pin: PUB.Settings.BeaconPin,
                                                    when: DateTime.UtcNow,
                                                    msgType: "CAS_SITE",
                                                    msgContent: PUB.Settings.SARMANToken,
                                                    battery: PUB.locator.cur_location.battery,
                                                    x: PUB.locator.cur_location.lon,
                                                    y: PUB.locator.cur_location.lat,
                                                    accuracy: PUB.locator.cur_location.accuracy,
                                                    altitude: PUB.locator.cur_location.altitude,
                                                    speed: PUB.locator.cur_location.speed);

                            if (PUB.beacon.SendBeaconDataToServer(point, null, false))
                            {
                                Toast.MakeText(this, "Arrived at Cas Site Sent.", ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, "Failed to send Arrived at Cas Site - will retry.", ToastLength.Short).Show();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Unable to send Arrived at Cas Site, check your GPS settings. You may be inside a building.", ToastLength.Short).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Unable to send Arrived at Cas Site, check your Beacon settings under the main menu.", ToastLength.Short).Show();
                    }
                });
            });
            t.Start();
        }

        /// <summary>
        ///  Evidence
        /// </summary>
        private void BeaconEvidence_Click(Object sender, EventArgs e)
        {
            // Same settings and fix checks as sign-in, but instead of sending at once it opens a
            // note dialog and defers the battery read and the send to the dialog's Ok button.
            Task t = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                    TextView tvLocalInfo = FindViewById<TextView>(Resource.Id.LocationInfo);

                    if ((PUB.Settings.BeaconDeviceID.Length > 0) && (PUB.Settings.BeaconPin.Length > 0))
                    {
                        if (PUB.locator != null && PUB.locator.cur_location != null)
                        {
                            tvLocalInfo.Text = GetLocationDetailsText();

                            // Build alert to enter a custom message
                            AlertDialog.Builder alert = new AlertDialog.Builder(this);

                            // The input is limited to four visible lines. Its text is later
                            // trimmed and joined to the token.
                            EditText userInput = new EditText(this);
                            userInput.SetMaxLines(4);

                            alert.SetTitle("Evidence Note");
                            alert.SetView(userInput);

                            // Runs later on the UI thread when Ok is pressed. It reuses
                            // PUB.locator.cur_location without checking it again, relying on the
                            // check done before the dialog opened.
                            alert.SetPositiveButton("Ok", (sender2, e2) =>
                            {
                                // Run if an okay button pressed on the about screen
                                if (userInput.Text != string.Empty)
                                {
                                    // Work out battery level
                                    IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                                    Intent batteryStatus = this.RegisterReceiver(null, ifilter);

                                    int level = batteryStatus.GetIntExtra("level", -1);
                                    int scale = batteryStatus.GetIntExtra("scale", -1);

                                    PUB.locator.cur_location.battery = (Math.Floor((level * 100.0) / scale)).ToString();

                                    // The content is the token and the trimmed note joined by a
                                    // pipe: token abc with the note " tree down " becomes abc|tree
                                    // down.
                                    string message = string.Format("{0}|{1}", PUB.Settings.SARMANToken, userInput.Text.Trim());

                                    // Create the point & send
                                    Point point = new Point(id: PUB.Settings.BeaconDeviceID,
                                                            pin: PUB.Settings.BeaconPin,
                                                            when: DateTime.UtcNow,
                                                            msgType: "EVIDENCE",
                                                            msgContent: message,
                                                            battery: PUB.locator.cur_location.battery,
                                                            x: PUB.locator.cur_location.lon,
                                                            y: PUB.locator.cur_location.lat,
                                                            accuracy: PUB.locator.cur_location.accuracy,
                                                            altitude: PUB.locator.cur_location.altitude,
                                                            speed: PUB.locator.cur_location.speed);

                                    // EVIDENCE is the only type in this activity whose content
                                    // combines the token with text the user typed.
                                    if (PUB.beacon.SendBeaconDataToServer(point, null, false))
                                    {
                                        Toast.MakeText(this, "Evidence message Sent.", ToastLength.Short).Show();
                                    }
                                    else
                                    {
                                        Toast.MakeText(this, "Failed to send Evidence message - will retry.", ToastLength.Short).Show();
                                    }
                                }
                                else
                                {
                                    Toast.MakeText(this, "You need to enter some text.", ToastLength.Short).Show();
                                }

                                // close keyboard
                                HideKeyboard(userInput);
                            });
                            // Cancel sends nothing and only hides the keyboard.
                            alert.SetNegativeButton("Cancel", (sender2, e2) =>
                            {
                                // Run if a cancel button pressed on the about screen
                                // User pressed cancel.

                                // close keyboard
                                HideKeyboard(userInput);
                            });

                            alert.Show();

                            // ShowKeyboard is called right after Show so the user can type
                            // straight into the note. Both Ok and Cancel close the keyboard again
                            // through HideKeyboard.
                            ShowKeyboard(userInput);
                        }
                        else
                        {
                            Toast.MakeText(this, "Unable to send Evidence message, check your GPS settings. You may be inside a building.", ToastLength.Short).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Unable to send Evidence message, check your Beacon settings under the main menu.", ToastLength.Short).Show();
                    }
                });
            });
            t.Start();
        }

        /// <summary>
        ///  Checks in (OK)
        /// </summary>
        private void BeaconCheckin_Click(Object sender, EventArgs e)
        {
            // Same path as sign-in, but it sends type OK with BeaconOkMsg as content, so it needs
            // no SARMANToken. Its button is not among the three that SetupForm hides.
            Task t = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                    TextView tvLocalInfo = FindViewById<TextView>(Resource.Id.LocationInfo);

                    if ((PUB.Settings.BeaconDeviceID.Length > 0) && (PUB.Settings.BeaconPin.Length > 0))
                    {
                        if (PUB.locator != null && PUB.locator.cur_location != null)
                        {
                            tvLocalInfo.Text = GetLocationDetailsText();

                            // Work out battery level
                            IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                            Intent batteryStatus = this.RegisterReceiver(null, ifilter);

                            int level = batteryStatus.GetIntExtra("level", -1);
                            int scale = batteryStatus.GetIntExtra("scale", -1);

                            PUB.locator.cur_location.battery = (Math.Floor((level * 100.0) / scale)).ToString();

                            // Create the point & send
                            Point point = new Point(id: PUB.Settings.BeaconDeviceID,
                                                    pin: PUB.Settings.BeaconPin,
                                                    when: DateTime.UtcNow,
                                                    msgType: "OK",
                                                    msgContent: PUB.Settings.BeaconOkMsg,
                                                    battery: PUB.locator.cur_location.battery,
                                                    x: PUB.locator.cur_location.lon,
                                                    y: PUB.locator.cur_location.lat,
                                                    accuracy: PUB.locator.cur_location.accuracy,
                                                    altitude: PUB.locator.cur_location.altitude,
                                                    speed: PUB.locator.cur_location.speed);

                            if (PUB.beacon.SendBeaconDataToServer(point, null, false))
                            {
                                Toast.MakeText(this, "Check In / OK Sent.", ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, "Failed to send Check In / OK - will retry.", ToastLength.Short).Show();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Unable to send Check In, check your GPS settings. You may be inside a building.", ToastLength.Short).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Unable to send Check In, check your Beacon settings under the main menu.", ToastLength.Short).Show();
                    }
                });
            });
            t.Start();
        }

        /// <summary>
        ///  Start/End Tracking
        /// </summary>
        private void BeaconTrack_LongClick(Object sender, View.LongClickEventArgs e)
        {

            // The longclick event occurs after the click, so the value has been changed
            // already by the click event so we should reverse it otherwsie the logic is backwards.

            if (PUB.beacon.IsBeaconRunning)
            {
                // The tag is rebuilt from PUB.beacon.IsBeaconRunning before the task reads it, so
                // the branch taken depends on the running flag. Running gives Stop Tracking and
                // leads to the stop branch; not running gives Start Tracking and leads to the
                // start branch.
                BeaconTrack.Tag = "Stop Tracking";
            }
            else
            {
                BeaconTrack.Tag = "Start Tracking";
            }

            // Unlike the report handlers, the settings check and the Tag comparison run on the
            // task's thread, and each step is posted to the UI thread separately. Posts from one
            // thread run in the order they were made, so the running flag changes first, then the
            // beacon starts, then the report is sent and the backlog checked, and only then do the
            // timer and the button update.
            Task t = new Task(() => 
            {
                if ((PUB.Settings.BeaconDeviceID.Length > 0) && (PUB.Settings.BeaconPin.Length > 0))
                {
                    if (BeaconTrack.Tag.ToString() != "Stop Tracking")
                    {
                        RunOnUiThread(() => PUB.beacon.IsBeaconRunning = true);

                        RunOnUiThread(() =>
                        {
                            // StartBeacon and the timer steps apply only in Interval mode. In any
                            // other mode, starting only flips the flag, sends Tracking Started,
                            // checks the backlog and updates the UI.
                            if (PUB.Settings.BeaconMode == Config.BeaconModeOptions.Interval)
                            {
                                PUB.locator.StartBeacon(); // Interval
                            }
                        });

                        RunOnUiThread(() =>
                        {
                            Log.Write(string.Format("TraceR: Started Tracking"), null);

                            PUB.beacon.SendBeaconData("Tracking Started");
                            PUB.beacon.CheckBacklog();
                        });

                        RunOnUiThread(() =>
                        {
                            if (PUB.Settings.BeaconMode == Config.BeaconModeOptions.Interval)
                            {
                                // TimerSeconds is reset to TimerSecondsDefault before
                                // BeaconSendDataTimer is enabled in the next post, so the count is
                                // at its default when the timer is switched on.
                                PUB.beacon.TimerSeconds = PUB.beacon.TimerSecondsDefault;
                            }
                        });

                        RunOnUiThread(() =>
                        {
                            if (PUB.Settings.BeaconMode == Config.BeaconModeOptions.Interval)
                            {
                                PUB.beacon.BeaconSendDataTimer.Enabled = true;
                            }
                        });
                        
                        RunOnUiThread(() =>
                        {
                            // On
                            BeaconTrack.Tag = "Stop Tracking";
                            // A green tint with the tag Stop Tracking marks the running state, the
                            // same look SetupForm gives the button when the screen opens while the
                            // beacon runs.
                            BeaconTrack.SetColorFilter(Android.Graphics.Color.Argb(255, 84, 223, 179));
                        });

                        RunOnUiThread(() => Toast.MakeText(this, "TraceR Started", ToastLength.Short).Show());

                        RunOnUiThread(() =>
                        {
                            // The status label comes from PUB rather than from this activity's
                            // layout.
                            TextView status = PUB.BeaconStatus;

                            status.Text = "TraceR: Running";
                            status.SetTextColor(Android.Graphics.Color.LightGreen);
                        });
                    }
                    else
                    {
                        RunOnUiThread(() => Console.WriteLine("Start Tracking"));

                        // Stopping clears the running flag first, so Tracking Stopped is sent and
                        // the backlog is checked while the flag is already false.
                        RunOnUiThread(() => PUB.beacon.IsBeaconRunning = false);

                        RunOnUiThread(() =>
                        {
                            Log.Write(string.Format("TraceR: Stopped Tracking"), null);

                            PUB.beacon.SendBeaconData("Tracking Stopped");
                            PUB.beacon.CheckBacklog();
                        });

                        RunOnUiThread(() =>
                        {
                            if (PUB.Settings.BeaconMode == Config.BeaconModeOptions.Interval)
                            {
                                // Only Interval mode enables BeaconSendDataTimer when starting, so
                                // only Interval mode stops it here.
                                PUB.beacon.BeaconSendDataTimer.Stop();
                            }
                        });

                        RunOnUiThread(() =>
                        {
                            // Off
                            BeaconTrack.Tag = "Start Tracking";
                            // A black tint with the tag Start Tracking marks the stopped state.
                            BeaconTrack.SetColorFilter(Android.Graphics.Color.Argb(255, 0, 0, 0));
                        });
                        

                        RunOnUiThread(() => Toast.MakeText(this, "TraceR Stopped", ToastLength.Short).Show());

                        RunOnUiThread(() =>
                        {
                            TextView status = PUB.BeaconStatus;

                            status.Text = "TraceR: Stopped";
                            status.SetTextColor(Android.Graphics.Color.Salmon);
                        });
                    }
                }
                else
                {
                    // With no device ID or pin, neither branch runs. The tag is set back to Start
                    // Tracking and a dialog is shown, while the running flag is left as it was.
                    RunOnUiThread(() =>
                    {
                        // Off
                        BeaconTrack.Tag = "Start Tracking";
                    });

                    RunOnUiThread(() =>
                    {
                        new AlertDialog.Builder(this).SetPositiveButton("OK", (sender2, e2) => { })
                        .SetMessage("Invalid username, password or permissions.")
                        .SetTitle("TraceR").Show();
                    });
                }
            });
            t.Start();
        }

        /// <summary>
        ///  Send a custom message
        /// </summary>
        private void BeaconMessage_Click(Object sender, EventArgs e)
        {
            // Opens a free-text dialog right away. The device ID and pin are not checked, so the
            // CUSTOM Point uses whatever values are set.
            Task t = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                    // Build alert to enter a custom message
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);

                    EditText userInput = new EditText(this);
                    userInput.SetMaxLines(4);

                    alert.SetTitle("Enter Message");
                    alert.SetView(userInput);

                    // Unlike the other reports, this dialog opens without checking the beacon
                    // settings or location first; the location is checked when Ok is pressed.
                    alert.SetPositiveButton("Ok", (sender2, e2) =>
                    {
                        // Run if an okay button pressed on the about screen
                        if (PUB.locator == null || PUB.locator.cur_location == null)
                        {
                            Toast.MakeText(this, "Unable to send Custom Message, check your GPS settings. You may be inside a building.", ToastLength.Short).Show();
                        }
                        else if (userInput.Text != string.Empty)
                        {
                            // Work out battery level
                            IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                            Intent batteryStatus = this.RegisterReceiver(null, ifilter);

                            int level = batteryStatus.GetIntExtra("level", -1);
                            int scale = batteryStatus.GetIntExtra("scale", -1);

                            PUB.locator.cur_location.battery = (Math.Floor((level * 100.0) / scale)).ToString();

                            // Create the point & send
                            Point point = new Point(id: PUB.Settings.BeaconDeviceID,
                                                    pin: PUB.Settings.BeaconPin,
                                                    when: DateTime.UtcNow,
                                                    msgType: "CUSTOM",
                                                    msgContent: userInput.Text.Trim(),
                                                    battery: PUB.locator.cur_location.battery,
                                                    x: PUB.locator.cur_location.lon,
                                                    y: PUB.locator.cur_location.lat,
                                                    accuracy: PUB.locator.cur_location.accuracy,
                                                    altitude: PUB.locator.cur_location.altitude,
                                                    speed: PUB.locator.cur_location.speed);

                            // CUSTOM content is only the trimmed user text, with no token. A
                            // failure shows a long toast, unlike the short ones used elsewhere.
                            if (PUB.beacon.SendBeaconDataToServer(point, null, false))
                            {
                                Toast.MakeText(this, "Custom Message Sent.", ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, "Failed to send Custom Message - will retry.", ToastLength.Long).Show();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "You need to enter some text.", ToastLength.Short).Show();
                        }

                        // close keyboard
                        HideKeyboard(userInput);
                    });
                    alert.SetNegativeButton("Cancel", (sender2, e2) =>
                    {
                        // Run if a cancel button pressed on the about screen
                        // User pressed cancel.

                        // close keyboard
                        HideKeyboard(userInput);
                    });

                    alert.Show();

                    ShowKeyboard(userInput);
                });
            });
            t.Start();
        }

        /// <summary>
        /// Opens keboard
        /// </summary>
        /// <param name="userInput"></param>
        private void ShowKeyboard(EditText userInput)
        {
            // open keyboard
            userInput.RequestFocus();
            // Focus is requested first so the keyboard opened by ToggleSoftInput types into this
            // EditText.
            InputMethodManager imgr = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            imgr.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Hides the keyboard
        /// </summary>
        /// <param name="userInput"></param>
        private void HideKeyboard(EditText userInput)
        {
            // close keyboard
            InputMethodManager manager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            // The window token of the input tells the input manager which window's keyboard to
            // hide, so pass the same EditText that was given to ShowKeyboard.
            manager.HideSoftInputFromWindow(userInput.WindowToken, HideSoftInputFlags.None);
        }

        private void BeaconSOS_Click(Object sender, EventArgs e)
        {
            // A short tap only explains the gesture; the SOS report is sent from
            // BeaconSOS_LongClick.
            Toast.MakeText(this, "Long press to Activate / Deactivate this feature.", ToastLength.Short).Show();
        }

        private void BeaconTrack_Click(Object sender, EventArgs e)
        {
            // Tracking is toggled only by BeaconTrack_LongClick; a tap just shows this hint.
            Toast.MakeText(this, "Long press to Activate / Deactivate this feature.", ToastLength.Short).Show();
        }

        /// <summary>
        /// Displays your current location
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Location_Click(Object sender, EventArgs e)
        {
            // Re-reads the shared fix and redraws the details each time the close button wired in
            // SetupForm is pressed.
            HandleWhereAmIButtonPress();
        }

        private void HandleWhereAmIButtonPress()
        {
            // Writes either the formatted fix details or a fallback message into LocationInfo. The
            // locator is checked first because GetLocationDetailsText and GetPosText read
            // cur_location without checking it for null.
            Task t = new Task(() =>
            {
                RunOnUiThread(()=>
                {
                    TextView tvLocalInfo = FindViewById<TextView>(Resource.Id.LocationInfo);

                    if (PUB.locator != null && PUB.locator.cur_location != null)
                    {
                        string pos = GetPosText();
                        tvLocalInfo.Text = GetLocationDetailsText();
                    }
                    else
                    {
                        tvLocalInfo.Text = "Unable to locate you, check your GPS settings.\n\nYou may be inside a building.";
                    }
                });
            });
            t.Start();
        }

        private static string GetPosText()
        {
            // display as grid ref or coords
            string pos = "";
            // CoordSysId picks the format. Values 0 and 5 use the two full-string converters, 1 to
            // 3 and 6 to 8 call the grid converters with 10, 8 and 6 as the last argument, and any
            // other value, including 4, falls through to the latitude/longitude string. Every case
            // reads x and y of the fix, not lat and lon.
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

        private string GetLocationDetailsText()
        {
            // Fix time minus now, taken as an absolute value so the sign does not matter. A fix
            // from 90 seconds ago gives -1.5 minutes, which becomes 1.5 after Math.Abs, so the
            // warning is appended; a fix from 30 seconds ago gives 0.5 and no warning.
            TimeSpan fixAge = PUB.locator.cur_location.time.ToLocalTime() - DateTime.Now.ToLocalTime();
            string msg = "";
            if (Math.Abs(fixAge.TotalMinutes) > 1.0) msg = "\n\nCheck your GPS settings. Your device may be displaying old GPS data. ";

            // Speed is multiplied by 3.6 for the km/h label, so 10 becomes 36. The #.## format
            // keeps up to two decimals and drops trailing zeros, so 12.5 shows as 12.5 and 3 shows
            // as 3.
            return "Grid Ref: " + GetPosText() + "\nAccuracy: " + PUB.locator.cur_location.accuracy.ToString("#.##") + "m\nAltitude: " + PUB.locator.cur_location.altitude.ToString("#.##") + "m\nSpeed: " + (PUB.locator.cur_location.speed * 3.6).ToString("#.##") + "km/h\nWhen: " + PUB.locator.cur_location.time.ToLocalTime().ToString() + msg;
        }

        private void SetupForm()
        {
            // The theme is set before SetContentView so the inflated layout takes it on.
            SetTheme(Resource.Style.Theme_DarkNoActionBar);

            SetContentView(Resource.Layout.FullScreenActivity);

            Button btn_close = FindViewById<Button>(Resource.Id.btn_close);
            // The close button refreshes the location text through Location_Click. In this
            // activity only Back calls Finish.
            btn_close.Click += Location_Click;

            // hide sign in, cas site and evidence buttons if no token is set
            Button btn_SignIn = FindViewById<Button>(Resource.Id.BeaconSignIn);
            btn_SignIn.Click += BeaconSignIn_Click;

            Button btn_CasSite = FindViewById<Button>(Resource.Id.BeaconCasSite);
            btn_CasSite.Click += BeaconCasSite_Click;

            Button btn_Evidence = FindViewById<Button>(Resource.Id.BeaconEvidence);
            btn_Evidence.Click += BeaconEvidence_Click;

            // The three token-based reports are shown only when SARMANToken is non-empty; sign-in
            // and cas site send the token as their whole content, and evidence puts it before the
            // note.
            if (PUB.Settings.SARMANToken.Length > 0)
            {
                btn_SignIn.Visibility = ViewStates.Visible;
                btn_CasSite.Visibility = ViewStates.Visible;
                btn_Evidence.Visibility = ViewStates.Visible;
            }
            else
            {
                btn_SignIn.Visibility = ViewStates.Gone;
                btn_CasSite.Visibility = ViewStates.Gone;
                btn_Evidence.Visibility = ViewStates.Gone;
            }

            // show interiuval for feedback
            TextView trackingMode = FindViewById<TextView>(Resource.Id.txtTrackingMode);

            // Tells the user which mode is active: an interval of 5 gives Tracking Mode: Interval
            // (5 mins).
            if (PUB.Settings.BeaconMode == Config.BeaconModeOptions.Interval)
            {
                trackingMode.Text = "Tracking Mode: Interval (" + PUB.Settings.BeaconInterval.ToString() + " mins)";
            }
            else
            {
                trackingMode.Text = "Tracking Mode: Location";
            }

            ImageButton btn_BeaconCheckin = FindViewById<ImageButton>(Resource.Id.BeaconCheckin);
            btn_BeaconCheckin.Click += BeaconCheckin_Click;

            ImageButton btn_BeaconSend = FindViewById<ImageButton>(Resource.Id.BeaconMessage);
            btn_BeaconSend.Click += BeaconMessage_Click;

            BeaconTrack = FindViewById<ImageButton>(Resource.Id.BeaconTrack);
            BeaconTrack.Click += BeaconTrack_Click;
            // Both handlers are attached. A tap only shows a hint, and the long press starts or
            // stops tracking.
            BeaconTrack.LongClick += BeaconTrack_LongClick;

            ImageButton btn_BeaconSOS = FindViewById<ImageButton>(Resource.Id.BeaconSOS);
            btn_BeaconSOS.Click += BeaconSOS_Click;
            btn_BeaconSOS.LongClick += BeaconSOS_LongClick;

            // The button state is rebuilt from PUB.beacon.IsBeaconRunning each time the form is
            // set up, so a reopened screen matches a beacon that is already running.
            if (PUB.beacon.IsBeaconRunning)
            {
                // On
                BeaconTrack.Tag = "Stop Tracking";
                BeaconTrack.SetColorFilter(Android.Graphics.Color.Argb(255, 84, 223, 179));
            }
            else
            {
                // Off
                BeaconTrack.Tag = "Start Tracking";
                BeaconTrack.SetColorFilter(Android.Graphics.Color.Argb(255, 0, 0, 0));
            }
        }

        private void BeaconSOS_LongClick(Object sender, View.LongClickEventArgs e)
        {
            // Same settings check, fix check, battery read and send as sign-in, with the message
            // type chosen by ActiveSOS.
            Task t = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                    TextView tvLocalInfo = FindViewById<TextView>(Resource.Id.LocationInfo);

                    if ((PUB.Settings.BeaconDeviceID.Length > 0) && (PUB.Settings.BeaconPin.Length > 0))
                    {
                        if (PUB.locator != null && PUB.locator.cur_location != null)
                        {
                            tvLocalInfo.Text = GetLocationDetailsText();

                            // Work out battery level
                            IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                            Intent batteryStatus = this.RegisterReceiver(null, ifilter);

                            int level = batteryStatus.GetIntExtra("level", -1);
                            int scale = batteryStatus.GetIntExtra("scale", -1);

                            PUB.locator.cur_location.battery = (Math.Floor((level * 100.0) / scale)).ToString();

                            string sos = "SOS";
                            // The flag flips before the send, whatever its result, so after a
                            // failed SOS the next long press sends SOS_Cancel. Both types carry
                            // BeaconOkMsg as their content.
                            if (!ActiveSOS)
                            {
                                ActiveSOS = true;
                            }
                            else
                            {
                                sos = "SOS_Cancel";
                                ActiveSOS = false;
                            }

                            // Create the point & send
                            Point point = new Point(id: PUB.Settings.BeaconDeviceID,
                                                    pin: PUB.Settings.BeaconPin,
                                                    when: DateTime.UtcNow,
                                                    msgType: sos,
                                                    msgContent: PUB.Settings.BeaconOkMsg,
                                                    battery: PUB.locator.cur_location.battery,
                                                    x: PUB.locator.cur_location.lon,
                                                    y: PUB.locator.cur_location.lat,
                                                    accuracy: PUB.locator.cur_location.accuracy,
                                                    altitude: PUB.locator.cur_location.altitude,
                                                    speed: PUB.locator.cur_location.speed);

                            if (PUB.beacon.SendBeaconDataToServer(point, null, false))
                            {
                                // The toast names whichever type was sent, e.g. SOS Sent. or
                                // Failed to send SOS_Cancel - will retry.
                                Toast.MakeText(this, string.Format("{0} Sent.", sos), ToastLength.Short).Show();
                            }
                            else
                            {
                                Toast.MakeText(this, string.Format("Failed to send {0} - will retry.", sos), ToastLength.Short).Show();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "Unable to send SOS, check your GPS settings. You may be inside a building.", ToastLength.Short).Show();
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, "Unable to send SOS, check your Beacon settings under the main menu.", ToastLength.Short).Show();
                    }
                });
            });
            t.Start();
        }

        /// <summary>
        /// OnBackPressed
        /// </summary>
        public override void OnBackPressed()
        {
            // User pressed "Back" button
            Finish();
        }

        #endregion
    }
}
