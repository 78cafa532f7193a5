/*
 * Runs a tabbed settings menu in the action bar. The tabs shown depend on the Activation checks.
 * Selecting a tab replaces the whole content view with that tab's layout and runs a Setup method.
 * The Setup method fills the controls from PUB.Settings and attaches handlers that write changes
 * back and call PUB.SaveConfig. Slow or background work, such as tracker start and stop, database
 * clears, version lookup and server pushes, runs in a Task and posts UI updates and shared-state
 * changes back through RunOnUiThread, one action at a time. The Devices tab rebuilds a table of
 * tracker devices, using the static bitmap helpers for round colour icons.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.Net;
using System.Linq;
using System.Threading.Tasks;
using ZalreDor.Common;
using Android.Graphics;
using Debug = System.Diagnostics.Debug;

namespace ZalreDor
{
    /// <summary>
    /// Registered with the label "General" and not as a launcher, so it is opened by an intent,
    /// which may carry the "SelectedTab" extra read in OnCreate.
    /// </summary>
    [Activity(Label = "General")]
    public class MenuActivity : Activity
    {
        /// <summary>
        /// These nine coordinate-system buttons are looked up by SetupSettings and used by its
        /// listener, by SetVisibleCoordSystems and by Spinner_ItemSelected. They stay null until
        /// the Settings tab has been built at least once, and they refer to the views of the most
        /// recent Settings layout.
        /// </summary>
        private RadioButton rbOSNG;
        private RadioButton rbOS10FigGridRef;
        private RadioButton rbOS8FigGridRef;
        private RadioButton rbOS6FigGridRef;
        private RadioButton rbWGS84;
        private RadioButton rbOSING;
        private RadioButton rbOSI10FigGridRef;
        private RadioButton rbOSI8FigGridRef;
        private RadioButton rbOSI6FigGridRef;
        /// <summary>
        /// Shared by SetupSettings (map profile) and SetupVPRSSettings (sync minutes), so it holds
        /// whichever spinner the last built tab looked up.
        /// </summary>
        Spinner spinner;

        /// <summary>
        /// Each value stands for one tab. The handler created in CreateTab switches on it to pick
        /// the Setup method that fills that tab's layout.
        /// </summary>
        enum MenuState
        {
            SettingsView,
            BeaconSettingsView,
            TrackerSettingsView,
            DevicesView,
            VPRSSettingsView,
            AboutView
        }

        /// <summary>
        /// Set by every tab selection and by the DevicesView start-up path in OnCreate.
        /// </summary>
        MenuState CurrentState;

        #region tracker
        /// <summary>
        /// Kept as fields so the click handlers attached in SetupTrackerSettings can read the
        /// boxes' current text when they run later on a background task.
        /// </summary>
        EditText txtTrackerUsername;
        EditText txtTrackerPassword;
        EditText txtTrackerHistory;
        EditText txtTrackerInterval;
        ProgressBar pbLoading;
        /// <summary>
        /// Held while tracking runs, across menu screens.
        /// </summary>
        static PowerManager.WakeLock trackerWakeLock;
        /// <summary>
        /// Reloaded from PUB.GetTrackerData at each SetupDevices call. The Show and Trail checkbox
        /// handlers in the device rows save through it.
        /// </summary>
        TrackerData TrackerData;
        #endregion

        /// <summary>
        /// Builds the tab set and can jump straight to the Devices tab when the starting intent
        /// asks for it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The theme is applied before any tab or layout is created, so the views built below
            // use it.
            SetTheme(Resource.Style.AppTheme);

            // The tabs added through CreateTab appear in the action bar only in tab navigation
            // mode.
            ActionBar.NavigationMode = Android.App.ActionBarNavigationMode.Tabs;

            // The action bar selects the first tab added, which runs its handler and shows the
            // Settings layout as the opening screen.
            CreateTab(typeof(SettingsActivity),
                      Resource.Layout.Settings,
                      "settings",
                      "Settings",
                      MenuState.SettingsView);

            // The TraceR tab comes second, and only for beacon users. Because of this, the indices
            // of every later tab shift by one.
            if (Activation.IsBeaconUser())
            {
                CreateTab(typeof(BeaconSettingsActivity),
                          Resource.Layout.BeaconSettings,
                          "beaconsettings",
                          "TraceR",
                          MenuState.BeaconSettingsView);
            }

            // Tracker users get two tabs, Tracker and then Devices, added in that order.
            if (Activation.IsTrackerUser())
            {
                CreateTab(typeof(TrackerSettingsActivity),
                          Resource.Layout.TrackerSettings,
                          "trackersettings",
                          "Tracker",
                          MenuState.TrackerSettingsView);

                CreateTab(typeof(DevicesActivity),
                          Resource.Layout.Devices,
                          "devices",
                          "Devices",
                          MenuState.DevicesView);
            }

            // One Points tab serves both VPRS and SARMAN users.
            if (Activation.IsVPRSUser() || Activation.IsSARMANUser())
            {
                CreateTab(typeof(VPRSSettingsActivity),
                          Resource.Layout.VPRSSettings,
                          "vprssettings",
                          "Points",
                          MenuState.VPRSSettingsView);
            }

            // About is always added, and always last.
            CreateTab(typeof(AboutActivity),
                      Resource.Layout.About,
                      "about",
                      "About",
                      MenuState.AboutView);
            // Check if we need to automatically show the devices
            string selectedTab = Intent.GetStringExtra("SelectedTab");

            // The extra is compared exactly with "DevicesView". It is honoured only for tracker
            // users, because only they have a Devices tab to select.
            if (selectedTab == "DevicesView" && Activation.IsTrackerUser())
            {
                CurrentState = MenuState.DevicesView;
                // Tabs are indexed in the order they were added above: Settings, then TraceR,
                // Tracker and Devices when enabled, then Points and About. Devices is index 3
                // after the TraceR tab, else 2.
                ActionBar.SetSelectedNavigationItem(Activation.IsBeaconUser() ? 3 : 2);
                // Selecting the tab already runs SetupDevices through its handler. SetupDevices
                // first removes every view from the table, so this second call rebuilds the rows
                // instead of doubling them.
                SetupDevices();
            }
        }

        /// <summary>
        /// Called when the user comes back from an activity started here, such as edit or
        /// positions. Rebuilding the devices table shows any changes. If another tab's layout is
        /// showing, SetupDevices finds no table and returns.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            SetupDevices();
        }

        // User taps the back button
        public override void OnBackPressed()
        {
            // The Settings tab's handlers change PUB.Settings only; leaving the menu keeps them.
            PUB.SaveConfig();
            // Finish runs after SaveConfig, so the settings are written before the activity
            // closes.
            Finish();
        }

        /// <summary>
        /// Creates one action-bar tab. Its TabSelected handler inflates the given layout over the
        /// whole activity, then runs the Setup method chosen by state, so each Setup works on a
        /// freshly inflated layout. Views and handlers from the previous tab are dropped with their
        /// layout.
        /// </summary>
        private void CreateTab(Type activity, int view, String tag, String label, MenuState state)
        {
            var tab = this.ActionBar.NewTab();
            tab.SetText(label);
            tab.SetTag(tag);

            tab.TabSelected += (object sender, ActionBar.TabEventArgs args) =>
            {
                
                // Must run before the Setup call, because every Setup method looks up its controls
                // with FindViewById on this layout. In the other order the lookups would find the
                // previous tab's views or null.
                SetContentView(view);
                switch (state)
                {
                    case MenuState.SettingsView:
                        SetupSettings();
                        break;
                    case MenuState.DevicesView:
                        SetupDevices();
                        break;
                    case MenuState.TrackerSettingsView:
                        SetupTrackerSettings();
                        break;
                    case MenuState.VPRSSettingsView:
                        SetupVPRSSettings();
                        break;
                    case MenuState.BeaconSettingsView:
                        SetupBeaconSettings();
                        break;
                    case MenuState.AboutView:
                        SetupAbout();
                        break;
                    default:
                        break;
                }

                // Recorded only after the tab's Setup method has returned.
                CurrentState = state;
            };

            this.ActionBar.AddTab(tab);
        }

        /// <summary>
        /// Fills the Points tab from PUB.Settings: the sync-interval spinner, the three sync-type
        /// radio buttons, the user box and three buttons. Sync-type clicks take effect and save at
        /// once. The user box is saved only by its Save button.
        /// </summary>
        private void SetupVPRSSettings()
        {
            // Populate the Minutes spinner
            spinner = FindViewById<Spinner>(Resource.Id.spinnerMins);
            // The handler is attached before the adapter and selections are set, so selection
            // events raised for them can reach SpinnerMinutes_ItemSelected, which saves the config
            // each time.
            spinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpinnerMinutes_ItemSelected);
            var adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.vprs_minutes_array, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // The stored value is a spinner position. A position at or past the item count falls
            // back to 0: with four items, a stored 4 selects position 0.
            if (PUB.Settings.VPRSSyncMinutes < adapter.Count)
            {
                spinner.SetSelection(PUB.Settings.VPRSSyncMinutes);
            }
            else
            {
                spinner.SetSelection(0);
            }

            // These three are kept exclusive by the click handlers below, each of which unchecks
            // the other two.
            RadioButton rbSyncEvery = FindViewById<RadioButton>(Resource.Id.rbSyncEveryMin);
            RadioButton rbSyncOnSave = FindViewById<RadioButton>(Resource.Id.rbSyncOnSave);
            RadioButton rbSyncManually = FindViewById<RadioButton>(Resource.Id.rbSyncManually);

            // Sync type codes: 0 syncs every N minutes, 1 syncs on save, 2 syncs manually. Any
            // other value leaves the buttons as the layout defines them.
            switch (PUB.Settings.VPRSSyncType)
            {
                case 0:
                    rbSyncEvery.Checked = true;
                    rbSyncOnSave.Checked = false;
                    rbSyncManually.Checked = false;
                    break;
                case 1:
                    rbSyncOnSave.Checked = true;
                    rbSyncEvery.Checked = false;
                    rbSyncManually.Checked = false;
                    break;
                case 2:
                    rbSyncManually.Checked = true;
                    rbSyncOnSave.Checked = false;
                    rbSyncEvery.Checked = false;
                    break;
                default:
                    break;
            }

            // Click fires after the button's checked state has changed, so Checked is the new
            // state. Choosing type 0 resets the VPRS countdown to its default and then enables the
            // sync timer.
            rbSyncEvery.Click += delegate
            {
                if (rbSyncEvery.Checked)
                {
                    rbSyncManually.Checked = false;
                    rbSyncOnSave.Checked = false;
                    PUB.Settings.VPRSSyncType = 0;
                    PUB.SaveConfig();
                    // The click already runs on the UI thread, so each of these actions runs at
                    // once, in the order written: the reset comes before the timer is enabled.
                    RunOnUiThread(() => { PUB.vprs.TimerSeconds = PUB.vprs.TimerSecondsDefault; });
                    RunOnUiThread(() => { PUB.vprs.VPRSSyncTimer.Enabled = true; });
                }
            };

            // Types 1 and 2 stop the periodic sync timer. Their syncs are started elsewhere or by
            // the buttons below.
            rbSyncOnSave.Click += delegate
            {
                if (rbSyncOnSave.Checked)
                {
                    rbSyncManually.Checked = false;
                    rbSyncEvery.Checked = false;
                    PUB.Settings.VPRSSyncType = 1;
                    PUB.SaveConfig();
                    RunOnUiThread(() => { PUB.vprs.VPRSSyncTimer.Stop(); });
                }
            };

            rbSyncManually.Click += delegate
            {
                if (rbSyncManually.Checked)
                {
                    rbSyncEvery.Checked = false;
                    rbSyncOnSave.Checked = false;
                    PUB.Settings.VPRSSyncType = 2;
                    PUB.SaveConfig();
                    RunOnUiThread(() => { PUB.vprs.VPRSSyncTimer.Stop(); });
                }
            };

            // Set selected minutes
            if (PUB.Settings.VPRSSyncMinutes >= 0)
            {
                // This second selection replaces the one above. A stored position is used as it
                // stands, and a negative one selects position 1 in the else branch.
                spinner.SetSelection(PUB.Settings.VPRSSyncMinutes);
            }
            else
            {
                spinner.SetSelection(1);
            }

            // Shows the stored VPRS user. An edit is kept only when btnSaveSettings_Click runs.
            EditText txtUser = FindViewById<EditText>(Resource.Id.txtUser);
            txtUser.Text = PUB.Settings.VPRSUser;

            // The three handlers are attached to this layout's buttons. The next time the tab is
            // selected, a new layout gets new buttons.
            Button btnSaveSettings = FindViewById<Button>(Resource.Id.btnSaveVPRSSettings);
            btnSaveSettings.Click += btnSaveSettings_Click;

            Button btnSyncNow = FindViewById<Button>(Resource.Id.btnSyncNow);
            btnSyncNow.Click += btnSyncNow_Click;

            Button btnSyncNowAndClose = FindViewById<Button>(Resource.Id.btnSyncNowAndClose);
            btnSyncNowAndClose.Click += btnSyncNowAndClose_Click;
        }

        /// <summary>
        /// Fills the TraceR tab from PUB.Settings and attaches its Save and Clear handlers. Nothing
        /// is saved until btnSaveBeaconSettings_Click runs.
        /// </summary>
        private void SetupBeaconSettings()
        {
            EditText txtDeviceId = FindViewById<EditText>(Resource.Id.txtDeviceId);
            txtDeviceId.Text = PUB.Settings.BeaconDeviceID;

            EditText txtPin = FindViewById<EditText>(Resource.Id.txtPin);
            txtPin.Text = PUB.Settings.BeaconPin;

            RadioButton rbLocation = FindViewById<RadioButton>(Resource.Id.rb_location);
            // Each radio button is checked only when the stored mode matches it, so a mode that is
            // neither Location nor Interval leaves both unchecked.
            rbLocation.Checked = PUB.Settings.BeaconMode == Config.BeaconModeOptions.Location;

            RadioButton rbInterval = FindViewById<RadioButton>(Resource.Id.rb_interval);
            rbInterval.Checked = PUB.Settings.BeaconMode == Config.BeaconModeOptions.Interval;

            EditText txtInterval = FindViewById<EditText>(Resource.Id.txtInterval);
            // The interval is shown in minutes. The save handler turns it into seconds for the
            // beacon timer.
            txtInterval.Text = PUB.Settings.BeaconInterval.ToString();

            EditText txtOkMsg = FindViewById<EditText>(Resource.Id.txtOkMsg);
            txtOkMsg.Text = PUB.Settings.BeaconOkMsg;

            Button btnSaveSettings = FindViewById<Button>(Resource.Id.btnSaveBeaconSettings);
            btnSaveSettings.Click += btnSaveBeaconSettings_Click;

            Button btnClearDatabase = FindViewById<Button>(Resource.Id.btnBeaconClearDatabase);
            btnClearDatabase.Click += btnBeaconClearDatabase_Click;
        }

        /// <summary>
        /// Clears the TraceR records. The running check happens on a background task. The wipe, the
        /// toast and log, and the redraw are posted to the UI thread as three separate actions,
        /// which run in the order they were posted.
        /// </summary>
        private void btnBeaconClearDatabase_Click(object sender, EventArgs e)
        {
            Task running = new Task(() =>
            {
                // Clearing is refused while the beacon runs. An alert is shown and no data is
                // touched.
                if (PUB.beacon.IsBeaconRunning == false)
                {
                    RunOnUiThread(() =>
                    {
                        // Opens records.db in the app's personal folder directly, deletes every
                        // BeaconRecord row, and closes the connection before BeaconData.DeleteDB
                        // and CreateDatabaseTables run.
                        string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                        var db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "records.db"), true);

                        db.Execute("Delete from BeaconRecord");
                        db.Close();
                        BeaconData.DeleteDB();

                        BeaconData.CreateDatabaseTables();
                        // The in-memory entity collection shared through PUB is emptied too. The
                        // later PostInvalidate asks the map to redraw.
                        PUB.TrackerEntities.Clear();
                    });

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "TraceR Records Cleared", ToastLength.Short).Show();
                        Common.Log.Write("TraceR Records cleared from database");
                    });
                    RunOnUiThread(() =>
                    {
                        PUB.MapView.PostInvalidate();
                    });
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        new AlertDialog.Builder(this)
                            .SetPositiveButton("OK", (sender2, e2) => { })
                            .SetMessage("Unable to clear database whilst TraceR is running.")
                            .SetTitle("TraceR")
                            .Show();
                    });
                }
            });

            running.Start();
        }

        /// <summary>
        /// Fills the Tracker tab from PUB.Settings and attaches three handlers: start/stop, save,
        /// and clear database. Each does its checks on a background task and posts its UI and
        /// shared-state changes back to the UI thread.
        /// </summary>
        private void SetupTrackerSettings()
        {
            txtTrackerUsername = FindViewById<EditText>(Resource.Id.txtTrackerUsername);
            txtTrackerUsername.Text = PUB.Settings.TrackerUsername;

            txtTrackerPassword = FindViewById<EditText>(Resource.Id.txtTrackerPassword);
            txtTrackerPassword.Text = PUB.Settings.TrackerPassword;

            txtTrackerHistory = FindViewById<EditText>(Resource.Id.txtTrackerHistory);
            txtTrackerHistory.Text = PUB.Settings.TrackerHistory.ToString();

            txtTrackerInterval = FindViewById<EditText>(Resource.Id.txtTrackerInterval);
            txtTrackerInterval.Text = PUB.Settings.TrackerTimerInterval.ToString();

            pbLoading = FindViewById<ProgressBar>(Resource.Id.pbLoading);
            // Hidden until a start is in progress. The start path shows it and hides it again at
            // the end.
            pbLoading.Visibility = ViewStates.Invisible;

            ToggleButton startstop_button = FindViewById<ToggleButton>(Resource.Id.btnTrackerStartStop);

            // Shows "Stop Tracking" when the tab is opened while tracking is already running.
            if (PUB.tracker.IsTracking == true)
            {
                startstop_button.Text = "Stop Tracking";
            }

            // One button toggles tracking. The choice depends on PUB.tracker.IsTracking at the
            // time of the tap. Both paths need non-empty username and password boxes and
            // PUB.AuthenticatedUser() to be true. Otherwise the button is set back to "Start
            // Tracking" and an alert is shown.
            startstop_button.Click += delegate
            {
                Task tracker = new Task(() =>
                {
                    if (txtTrackerUsername.Text.Length > 0 && txtTrackerPassword.Text.Length > 0 && PUB.AuthenticatedUser())
                    {
                        // Stop sleep
                        PowerManager pm = (PowerManager)PUB.BaseContext.GetSystemService(Context.PowerService);
                        // ScreenDim keeps the screen on at low brightness while the lock is held.
                        // One lock for the tracking: start acquires it, stop releases the same lock.
                        PowerManager.WakeLock wl = trackerWakeLock ?? (trackerWakeLock = pm.NewWakeLock(WakeLockFlags.ScreenDim, "ACTWAKELOCK"));

                        // Acquired only when not already held, so repeated starts don't stack
                        // holds on the one shared lock.
                        RunOnUiThread(() => {
                            if (!wl.IsHeld) wl.Acquire();
                        });

                        // Read on the background thread before any of the posted actions below
                        // have run.
                        if (PUB.tracker.IsTracking == false)
                        {
                            RunOnUiThread(() =>
                            {
                                // The boxes are copied into settings and saved before tracking
                                // starts, so the fetch uses the credentials just entered.
                                PUB.Settings.TrackerUsername = txtTrackerUsername.Text;
                                PUB.Settings.TrackerPassword = txtTrackerPassword.Text;
                                // Empty or non-numeric text keeps the setting as it was. A history
                                // of 0 is raised to 1 hour.
                                PUB.Settings.TrackerHistory = int.TryParse(txtTrackerHistory.Text, out int history) ? history : PUB.Settings.TrackerHistory;
                                if (PUB.Settings.TrackerHistory == 0)
                                {
                                    PUB.Settings.TrackerHistory = 1;
                                }
                                // Same rule as history: non-numeric text keeps the old interval,
                                // and the value is not range-checked.
                                PUB.Settings.TrackerTimerInterval = int.TryParse(txtTrackerInterval.Text, out int interval) ? interval : PUB.Settings.TrackerTimerInterval;

                                PUB.SaveConfig();
                            });

                            // The start steps are posted one by one and run in this order: show
                            // progress, set IsTracking, first fetch, redraw, reset countdown,
                            // enable the fetch timer and the map timer, update the button, toast,
                            // status label, and hide progress.
                            RunOnUiThread(() =>
                            {
                                pbLoading.Visibility = ViewStates.Visible;
                            });

                            RunOnUiThread(() =>
                            {
                                System.Console.WriteLine("Starting Tracking");
                            });

                            RunOnUiThread(() =>
                            {
                                // IsTracking becomes true before the first fetch and before either
                                // timer is enabled.
                                PUB.tracker.IsTracking = true;
                            });

                            RunOnUiThread(() =>
                            {
                                PUB.tracker.GetTrackingData();
                            });

                            RunOnUiThread(() =>
                            {
                                PUB.MapView.PostInvalidate();
                            });

                            RunOnUiThread(() =>
                            {
                                // The countdown is reset to its default before the fetch timer is
                                // enabled.
                                PUB.tracker.TimerSeconds = PUB.tracker.TimerSecondsDefault;
                            });

                            RunOnUiThread(() =>
                            {
                                PUB.tracker.TrackerFetchDataTimer.Enabled = true;
                            });

                            RunOnUiThread(() =>
                            {
                                PUB.MapView.TrackerTimer.Enabled = true;
                            });

                            RunOnUiThread(() =>
                            {
                                startstop_button.Text = "Stop Tracking";
                            });

                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "Tracking Started", ToastLength.Long).Show();
                            });

                            RunOnUiThread(() =>
                            {
                                // PUB.TrackerStatus is a label shared through PUB, not a view of
                                // this layout, so it keeps showing "Tracking" after this menu
                                // closes.
                                TextView status = PUB.TrackerStatus;
                                status.Text = "Tracking";
                                status.SetTextColor(Android.Graphics.Color.LightGreen);
                            });

                            RunOnUiThread(() =>
                            {
                                pbLoading.Visibility = ViewStates.Invisible;
                            });
                        }
                        else
                        {
                            // The stop path releases the wake lock, stops both timers, clears
                            // IsTracking, then updates the button, a toast and the shared status
                            // label, in that order.
                            RunOnUiThread(() =>
                            {
                                System.Console.WriteLine("Start Tracking");
                            });


                            RunOnUiThread(() =>
                            {
                                // Turn off sleep
                                wl.Release();
                            });
                            RunOnUiThread(() =>
                            {
                                PUB.tracker.TrackerFetchDataTimer.Stop();
                            });
                            RunOnUiThread(() =>
                            {
                                PUB.MapView.TrackerTimer.Stop();
                            });
                            RunOnUiThread(() =>
                            {
                                PUB.tracker.IsTracking = false;
                            });
                            RunOnUiThread(() =>
                            {
                                startstop_button.Text = "Start Tracking";
                            });
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "Tracking Stopped", ToastLength.Long).Show();
                            });
                            RunOnUiThread(() =>
                            {
                                TextView status = PUB.TrackerStatus;

                                status.Text = "Not Tracking";
                                status.SetTextColor(Android.Graphics.Color.Salmon);
                            });
                        }
                    }
                    else
                    {
                        // The failure path changes no settings, timers or wake lock.
                        RunOnUiThread(() =>
                        {
                            startstop_button.Text = "Start Tracking";
                        });
                        RunOnUiThread(() =>
                        {
                            new AlertDialog.Builder(this)
                                .SetPositiveButton("OK", (sender2, e2) => { })
                                .SetMessage("Invalid username, password or permissions.")
                                .SetTitle("Tracker")
                                .Show();
                        });
                    }
                    
                });

                tracker.Start();
                
            };

            Button btnSaveSettings = FindViewById<Button>(Resource.Id.btnSaveTrackerSettings);
            btnSaveSettings.Click += delegate
            {
                Task saving = new Task(() =>
                {
                    // History must parse to an integer from 1 to 200 hours. The interval is not
                    // range-checked; non-numeric interval text keeps the setting as it was.
                    if (int.TryParse(txtTrackerHistory.Text, out int history) && history > 0 && history <= 200)
                    {
                        // The copy into settings and the save run on the UI thread, after the
                        // background check has passed.
                        RunOnUiThread(() =>
                        {
                            PUB.Settings.TrackerUsername = txtTrackerUsername.Text;
                            PUB.Settings.TrackerPassword = txtTrackerPassword.Text;
                            // The text was already checked above to parse to a value from 1 to
                            // 200.
                            PUB.Settings.TrackerHistory = Convert.ToInt32(txtTrackerHistory.Text);
                            if (PUB.Settings.TrackerHistory == 0)
                            {
                                PUB.Settings.TrackerHistory = 1;
                            }
                            PUB.Settings.TrackerTimerInterval = int.TryParse(txtTrackerInterval.Text, out int interval) ? interval : PUB.Settings.TrackerTimerInterval;

                            PUB.SaveConfig();
                        });
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Settings Saved", ToastLength.Short).Show();
                        });
                    }
                    else
                    {
                        // Nothing is saved when history is out of range, including username and
                        // password.
                        RunOnUiThread(() =>
                        {
                            new AlertDialog.Builder(this)
                                .SetPositiveButton("OK", (sender2, e2) => { })
                                .SetMessage("History setting needs to be between 1 - 200 hours.")
                                .SetTitle("Tracker")
                                .Show();
                        });
                    }
                });

                saving.Start();
            };

            // Empties the Devices and DeviceData tables of tracker.db in the personal folder. The
            // tables remain, and the in-memory entity collection is cleared with them.
            Button btnClearTrackerDatabase = FindViewById<Button>(Resource.Id.btnClearDatabase);
            btnClearTrackerDatabase.Click += delegate
            {
                Task running = new Task(() =>
                {
                    // Refused while tracking, with an alert and no change to data.
                    if (PUB.tracker.IsTracking == false)
                    {
                        RunOnUiThread(() =>
                        {
                            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                            var db = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "tracker.db"), true);

                            db.Execute("Delete from Devices");
                            db.Execute("Delete from DeviceData");
                            db.Close();
                            PUB.TrackerEntities.Clear();
                        });

                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Database Cleared", ToastLength.Short).Show();
                        });
                        RunOnUiThread(() =>
                        {
                            PUB.MapView.PostInvalidate();
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            new AlertDialog.Builder(this)
                                .SetPositiveButton("OK", (sender2, e2) => { })
                                .SetMessage("Unable to clear database whilst tracking.")
                                .SetTitle("Tracker")
                                .Show();
                        });
                    }
                });

                running.Start();
            };
        }

        /// <summary>
        /// Looks up the app's version name on a background task and posts it into the version
        /// label.
        /// </summary>
        private void SetupAbout()
        {
            // Looked up here, while the About layout is shown; the tab may change before the task runs.
            TextView txtVersion = FindViewById<TextView>(Resource.Id.txtVersion);
            Task running = new Task(() =>
            {
                // Flags 0 ask only for the basic package info. VersionName is the version name set
                // in the app's manifest.
                string version = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionName;
                RunOnUiThread(() => { txtVersion.Text = version; });
            });

            running.Start();
        }

        private void SetupAccount()
        {
        }

        /// <summary>
        /// Draws a round icon on a transparent width × height ARGB8888 bitmap. With iconFill 1 it
        /// draws a solid disc; any other value gives an outline ring. The colour string is parsed
        /// by System.Drawing.ColorConverter, and a string it can't read throws. SetupDevices calls
        /// this with 70 × 70 and "#FF0000" when a device has no colour.
        /// </summary>
        public static Bitmap CreateIconBitmap(int width, int height, String iconColour, int iconFill)
        {
            Bitmap _bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(_bitmap);

            RectF currentRectF = new RectF(0, 0, width, height);

            System.Drawing.ColorConverter converter = new System.Drawing.ColorConverter();
            System.Drawing.Color colour = (System.Drawing.Color) converter.ConvertFromString(iconColour);

            // Both paints get the same colour, alpha included, converted from the System.Drawing
            // value into the app's Color type.
            Paint fillPaint = GenerateFillPaint(new ZalreDor.Common.Color(colour.R, colour.G, colour.B, colour.A));
            Paint paintLine = GenerateLinePaint(2, new ZalreDor.Common.Color(colour.R, colour.G, colour.B, colour.A));

            if (iconFill == 1)
            {
                if (fillPaint != null)
                {
                    // A 360° arc drawn with a fill paint covers the full oval inscribed in the
                    // rectangle, which for a square bitmap is a disc.
                    canvas.DrawArc(currentRectF, 0, 360, false, fillPaint);
                }
            }
            else
            {
                if (paintLine != null) {
                    // The outline uses the stroke paint: width 2 times the linehairline dimension,
                    // with round joins.
                    canvas.DrawOval(currentRectF, paintLine);
                }
            }
            
            canvas.Save();

            return _bitmap;
        }

        /// <summary>
        /// Returns null when either argument is null. A colour whose text starts with "#" is parsed
        /// as an Android hex colour. Any other value must be a ZalreDor.Common.Color, or the cast
        /// throws. The stroke width is the integer width times the linehairline dimension in device
        /// pixels: with 2 and a dimension of 1.5 px, the stroke is 3 px.
        /// </summary>
        static Paint GenerateLinePaint(object linewidth, object linecolor)
        {
            if (linewidth != null && linecolor != null)
            {
                var fgPaint = new Paint();
                fgPaint.SetStyle(Paint.Style.Stroke);
                if (linecolor.ToString().StartsWith("#"))
                {
                    var xamarinColor = Android.Graphics.Color.ParseColor(linecolor.ToString());
                    fgPaint.Color = xamarinColor;
                }
                else
                {
                    fgPaint.Color = GetAndroidColor((ZalreDor.Common.Color)linecolor);
                }
                fgPaint.StrokeWidth = (Convert.ToInt32(linewidth)) * PUB.BaseContext.Resources.GetDimension(Resource.Dimension.linehairline);
                fgPaint.StrokeJoin = Paint.Join.Round;
                return fgPaint;
            }
            return null;
        }

        /// <summary>
        /// Returns null for null. Otherwise the argument must be a ZalreDor.Common.Color. A new
        /// Paint's default style is fill, so shapes drawn with it are solid.
        /// </summary>
        static Paint GenerateFillPaint(object fillcolor)
        {
            if (fillcolor != null)
            {
                var fillPaint = new Paint();
                fillPaint.Color = GetAndroidColor((ZalreDor.Common.Color)fillcolor);
                return fillPaint;
            }
            return null;
        }

        /// <summary>
        /// Each component must fit in 0–255, or Convert.ToByte throws an OverflowException. The
        /// Android colour is built in r, g, b, a order.
        /// </summary>
        private static Android.Graphics.Color GetAndroidColor(ZalreDor.Common.Color color)
        {
            return new Android.Graphics.Color(Convert.ToByte(color.r), Convert.ToByte(color.g), Convert.ToByte(color.b), Convert.ToByte(color.a));
        }

        /// <summary>
        /// Crops a bitmap to the oval that fills its bounds. An anti-aliased opaque oval is drawn
        /// on a transparent bitmap of the same size. The source is then drawn with SrcIn, which
        /// keeps source pixels only where the oval has coverage, so the corners become transparent.
        /// </summary>
        public static Bitmap CreateRoundedBitmap(Bitmap bitmap, int padding)
        {
            Bitmap output = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);

            var canvas = new Android.Graphics.Canvas(output);
            var paint = new Paint();

            var rect = new Android.Graphics.Rect(0, 0, bitmap.Width, bitmap.Height);
            var rectF = new RectF(rect);

            paint.AntiAlias = true;
            // An all-zero ARGB fill leaves the new bitmap fully transparent, so nothing outside
            // the oval survives the SrcIn draw.
            canvas.DrawARGB(0, 0, 0, 0);
            canvas.DrawOval(rectF, paint);

            // The transfer mode is set only after the oval is drawn, so the oval itself is drawn
            // normally and only the bitmap draw is masked.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));

            canvas.DrawBitmap(bitmap, rect, rect, paint);

            return output;
        }

        /// <summary>
        /// Rebuilds the devices table from scratch: one header row, then one row per device, sorted
        /// by name. Each row has an icon, name, Show and Trail checkboxes, a tools menu and a
        /// battery icon. When the devices layout isn't the current content, the table lookup
        /// returns null and the method returns before adding anything.
        /// </summary>
        private void SetupDevices()
        {
            var layout = FindViewById<LinearLayout>(Resource.Id.layoutDevices);

            TableLayout trackerTable = FindViewById<TableLayout>(Resource.Id.trackerDevicesTable);

            if (trackerTable != null)
                trackerTable.RemoveAllViews(); // we are going to rebuild that layout in that case

            // Create the table row layout
            var rowParams = new TableLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            // Create the header row layout
            var cellParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            if (trackerTable == null)
                return;
            // The table is sized to its content within its parent linear layout.
            trackerTable.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            // Create the table header
            var tableHeaderRow = new TableRow(this);
            // Rows take rowParams (TableLayout params), and cells take cellParams (TableRow
            // params).
            tableHeaderRow.LayoutParameters = rowParams;
            tableHeaderRow.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FF6300"));

            tableHeaderRow = AddColumnToHeader(tableHeaderRow, cellParams, "colIcon", "");
            tableHeaderRow = AddColumnToHeader(tableHeaderRow, cellParams, "colName", "Name");
            tableHeaderRow = AddColumnToHeader(tableHeaderRow, cellParams, "colShow", "Show");
            tableHeaderRow = AddColumnToHeader(tableHeaderRow, cellParams, "colTrail", "Trail");
            tableHeaderRow = AddColumnToHeader(tableHeaderRow, cellParams, "colMore", "Tools");
            tableHeaderRow = AddColumnToHeader(tableHeaderRow, cellParams, "colBattery", "Battery");
            


            // The header goes in first, so it stays above the device rows.
            trackerTable.AddView(tableHeaderRow);

            
            // Refreshed before the rows are built, so the checkbox handlers below save through the
            // current tracker data.
            TrackerData = PUB.GetTrackerData();

            // OrderBy sorts by name in ascending order with the default string comparer. The query
            // is deferred and runs once, when the foreach starts.
            var orderedDevices = PUB.TrackerEntities.GetDevices().OrderBy(a => a.name);

            // Rows are counted from 1, so rows 2, 4, 6 and so on get the shaded background,
            // striping the table.
            int i = 1;

            foreach (var d in orderedDevices)
            {
                // Create a new row to be added.
                var trackerDetailsRow = new TableRow(this);
                trackerDetailsRow.LayoutParameters = rowParams;
                // The row's tag is the device id, while the tools button below is tagged with its
                // braririoID.
                trackerDetailsRow.Tag = d.id;

                if (i % 2 == 0)
                {
                    trackerDetailsRow.SetBackgroundColor(Android.Graphics.Color.ParseColor("#EED6AF"));
                }

                // Create a new image row to be added.
                ImageView img = new ImageView(this);
                
                // A device with an empty colour is given red on the entity object itself. Only the
                // Show or Trail handlers would save that value.
                if (d.iconColour == "")
                {
                    d.iconColour = "#FF0000";
                }

                // A 70 × 70 icon is drawn, then cropped to a circle.
                Bitmap _bitmapCreate = CreateIconBitmap(70, 70, d.iconColour, d.iconFill);
                Bitmap _bitmap = CreateRoundedBitmap(_bitmapCreate, 20);

                img.LayoutParameters = cellParams;
                img.SetImageBitmap(_bitmap);
                img.SetPadding(0, 8, 0, 8);
                // Tapping the icon opens the same edit screen, with the same extras, as the tools
                // menu's Edit item.
                img.Click += delegate {
                    Console.WriteLine("Editing Device");

                    var editActivity = new Intent(this, typeof(EditDeviceActivity));
                    editActivity.PutExtra("BraririoID", d.braririoID);
                    editActivity.PutExtra("Name", d.name);
                    StartActivity(editActivity);
                };

                trackerDetailsRow.AddView(img);

                // Create a TextView to be the row-content.
                var name = new TextView(this);
                name.LayoutParameters = cellParams;
                name.Text = d.name;
                trackerDetailsRow.AddView(name);

                // Create a CheckBox to be the row-content.
                var cbRowShow = new CheckBox(this);
                cbRowShow.LayoutParameters = cellParams;
                cbRowShow.Text = "";
                cbRowShow.Checked = d.show;
                // Unticking Show also clears showTrail on the device. Each change saves the
                // device, reloads the entities from the user data folder, and asks the map to
                // redraw.
                cbRowShow.CheckedChange += delegate {
                    d.show = cbRowShow.Checked;
                    if (!d.show)
                    {
                        d.showTrail = false;
                    }
                    bool save = TrackerData.SaveDevice(d);

                    PUB.LoadEntities(PUB.Settings.UserDataFolder);
                    PUB.MapView.PostInvalidate();
                };
                trackerDetailsRow.AddView(cbRowShow);

                var cbRowTrail = new CheckBox(this);
                cbRowTrail.LayoutParameters = cellParams;
                cbRowTrail.Text = "";
                cbRowTrail.Checked = d.showTrail;
                cbRowTrail.CheckedChange += delegate {
                    d.showTrail = cbRowTrail.Checked;
                    bool save = TrackerData.SaveDevice(d);

                    PUB.LoadEntities(PUB.Settings.UserDataFolder);
                    PUB.MapView.PostInvalidate();
                };
                trackerDetailsRow.AddView(cbRowTrail);

                var imageButtonRowMore = new ImageButton(this);
                imageButtonRowMore.LayoutParameters = cellParams;
                // Registered for a context menu, but a tap opens the popup menu built below.
                imageButtonRowMore.Tag = d.braririoID;
                imageButtonRowMore.SetImageResource(Resource.Mipmap.ic_action_more);
                RegisterForContextMenu(imageButtonRowMore);
                imageButtonRowMore.Click += delegate {
                    PopupMenu menu = new PopupMenu(this, imageButtonRowMore);
                    // Items are matched by their title in upper case, so titles "Positions",
                    // "Edit" and "SMS" work in any letter case. Any other title does nothing.
                    menu.Inflate(Resource.Menu.popup_menu);

                    menu.MenuItemClick += (s1, arg1) =>
                    {
                        Console.WriteLine("{0} selected", arg1.Item.TitleFormatted);

                        Console.WriteLine("Braririo ID {0} selected", d.braririoID);

                        String menuItem = arg1.Item.TitleFormatted.ToString().ToUpper();

                        switch (menuItem) // pass a string to switch statement
                        {
                            case "POSITIONS":
                                Console.WriteLine("Showing Positions");
                                // Both the positions and edit screens receive the device's
                                // braririoID and name as extras.
                                var positionsActivity = new Intent(this, typeof(PositionsActivity));
                                positionsActivity.PutExtra("BraririoID", d.braririoID);
                                positionsActivity.PutExtra("Name", d.name);
                                StartActivity(positionsActivity);
                                break;

                            case "EDIT":
                                Console.WriteLine("Editing Device");

                                var editActivity = new Intent(this, typeof(EditDeviceActivity));
                                editActivity.PutExtra("BraririoID", d.braririoID);
                                editActivity.PutExtra("Name", d.name);
                                StartActivity(editActivity);
                                break;

                            case "SMS":
                                Console.WriteLine("Send SMS");

                                // Opens the messaging app addressed to a fixed recipient, with the
                                // body "Track " followed by the device's braririoID.
                                var uri = Android.Net.Uri.Parse("smsto:+447700900123");
                                var intent = new Intent(Intent.ActionSendto, uri);
                                intent.PutExtra("sms_body", "Track " + d.braririoID);

                                StartActivity(intent);
                                break;

                            default:
                                break;
                        }
                    };

                    menu.DismissEvent += (s2, arg2) => {
                        Console.WriteLine("menu dismissed");
                    };

                    menu.Show();
                };
                trackerDetailsRow.AddView(imageButtonRowMore);

                // Create a new image row to be added.
                ImageView batteryIcon = new ImageView(this);
                batteryIcon.LayoutParameters = cellParams;
                // The battery state comes from the last point in the device's history. No history,
                // no points, or a null battery value all show "not available".
                if (d.history == null)
                {
                    batteryIcon.SetImageResource(Resource.Drawable.notavailable);
                }
                else if (d.history.points.Count > 0)
                {
                    if (d.history.points[d.history.points.Count - 1].battery == null)
                        batteryIcon.SetImageResource(Resource.Drawable.notavailable);
                    else
                    {
                        // SPOT devices report "GOOD" or "LOW", compared without regard to case.
                        // Any other text shows "not available".
                        if (d.type == "SPOT")
                        {
                            switch (d.history.points[d.history.points.Count - 1].battery.ToUpper())
                            {
                                case "GOOD":
                                    batteryIcon.SetImageResource(Resource.Drawable.battery_good);
                                    break;
                                case "LOW":
                                    batteryIcon.SetImageResource(Resource.Drawable.battery_low);
                                    break;
                                default:
                                    batteryIcon.SetImageResource(Resource.Drawable.notavailable);
                                    break;
                            }
                        }
                        else if (d.type == "MOBILE")
                        {
                            // MOBILE devices report a whole percentage: "19" shows low and "20"
                            // shows good. Text that isn't an integer makes int.Parse throw. Other
                            // device types get no image set.
                            if (int.Parse(d.history.points[d.history.points.Count - 1].battery) < 20)
                                batteryIcon.SetImageResource(Resource.Drawable.battery_low);
                            else
                                batteryIcon.SetImageResource(Resource.Drawable.battery_good);
                        }
                    }

                }
                else
                {
                    batteryIcon.SetImageResource(Resource.Drawable.notavailable);
                }


                trackerDetailsRow.AddView(batteryIcon);

                // Add the TableRow to the TableLayout
                trackerTable.AddView(trackerDetailsRow);
                i++;
            }
        }

        /// <summary>
        /// Saves only the VPRS user name. The sync type and minutes are saved when they change.
        /// </summary>
        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            EditText txtUser = FindViewById<EditText>(Resource.Id.txtUser);
            PUB.Settings.VPRSUser = txtUser.Text;
            PUB.SaveConfig();

            // This handler already runs on the UI thread, so the toast is shown at once.
            RunOnUiThread(() =>
            {
                Toast.MakeText(this, "VPRS Settings Saved", ToastLength.Short).Show();
            });
        }

        /// <summary>
        /// Saves the TraceR settings, but only while the beacon is stopped. The interval must parse
        /// to a whole number above 0, or nothing is saved and an error toast is shown.
        /// </summary>
        private void btnSaveBeaconSettings_Click(object sender, EventArgs e)
        {
            if (PUB.beacon.IsBeaconRunning == false)
            {
                EditText txtInterval = FindViewById<EditText>(Resource.Id.txtInterval);
                // The interval must be a whole number of minutes above 0.
                if (int.TryParse(txtInterval.Text, out int interval) && interval > 0)
                {
                    EditText txtDeviceId = FindViewById<EditText>(Resource.Id.txtDeviceId);
                    PUB.Settings.BeaconDeviceID = txtDeviceId.Text;

                    EditText txtPin = FindViewById<EditText>(Resource.Id.txtPin);
                    PUB.Settings.BeaconPin = txtPin.Text;

                    if (txtInterval.Text.Length == 0)
                    {
                        txtInterval.Text = "30";
                    }
                    PUB.Settings.BeaconInterval = Convert.ToInt32(txtInterval.Text);
                    // The beacon timer counts seconds, so 30 minutes gives a default of 1800.
                    PUB.beacon.TimerSecondsDefault = PUB.Settings.BeaconInterval * 60;

                    EditText txtOkMsg = FindViewById<EditText>(Resource.Id.txtOkMsg);
                    PUB.Settings.BeaconOkMsg = txtOkMsg.Text;

                    RadioButton rbLocation = FindViewById<RadioButton>(Resource.Id.rb_location);
                    RadioButton rbInterval = FindViewById<RadioButton>(Resource.Id.rb_interval);
                    
                    // Location is stored when its button is checked. Any other state stores
                    // Interval.
                    if (rbLocation.Checked)
                    {
                        PUB.Settings.BeaconMode = Config.BeaconModeOptions.Location;
                    }
                    else
                    {
                        PUB.Settings.BeaconMode = Config.BeaconModeOptions.Interval;
                    }
                    
                    if (rbLocation.Checked)
                    {
                        PUB.Settings.BeaconMode = Config.BeaconModeOptions.Location;
                    }
                    else
                    {
                        PUB.Settings.BeaconMode = Config.BeaconModeOptions.Interval;
                    }

                    PUB.SaveConfig();

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "TraceR Settings Saved", ToastLength.Short).Show();
                    });
                }
                else
                {
                    Toast.MakeText(this, "Error: You need to enter a valid interval.", ToastLength.Long).Show();
                }
            }
            else
            {
                Toast.MakeText(this, "Error: You need to stop TraceR in order to change settings..", ToastLength.Long).Show();
            }
        }
        
        /**
         * Synchronise Data for 1 POI for 1 Device
         */
        private void btnSyncNow_Click(object sender , EventArgs e)
        {
            // Checked on the UI thread before any work starts. Without a connection an alert is
            // shown and no task is created.
            if (PUB.CheckForInternetConnection() == false)
            {
                new AlertDialog.Builder(this)
                    .SetPositiveButton("OK", (sender3, e3) => { })
                    .SetMessage("Could not upload data to server because no connection was detected.")
                    .SetTitle("No Internet")
                    .Show();
                return;
            }

            Task running = new Task(() =>
            {
                RunOnUiThread(() =>
                {
                });

                

                bool success = true;

                int succeededToCloud = 0;
                int failedToCloud = 0;
                int syncedToServer = 0;

                // With no POIs nothing is pushed and success stays true, so the toast still
                // appears. A failed push shows no message.
                if (PUB.Entities.GetPOIs().Count<POI>() > 0)
                {
                    // Only an IncidentType of exactly "VPRS" uses the VPRS upload. Every other
                    // value, null included, uses the POI upload.
                    if (PUB.Settings.IncidentType == "VPRS")
                    {
                        if (VPRSService.PushVPRSFileToServer())
                        {
                            succeededToCloud++;
                        }
                        else
                        {
                            success = false;
                            failedToCloud++;
                        }
                    }
                    else
                    {
                        // Sending to Braririo Server
                        if (POI.PushPOIFileToServer())
                        {
                            succeededToCloud++;
                        }
                        else
                        {
                            success = false;
                            failedToCloud++;
                        }
                    }        
                    syncedToServer++;
                }
                if (success)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "Data Sent to Admin", ToastLength.Short).Show();
                    });
                }

            });

            running.Start();
        }

        /**
         * Synchronise Data for 1 POI for 1 Device and close incident
         */
        private void btnSyncNowAndClose_Click(object sender, EventArgs e)
        {
            // The same connection check as btnSyncNow_Click, done before the task starts.
            if (PUB.CheckForInternetConnection() == false)
            {
                new AlertDialog.Builder(this)
                    .SetPositiveButton("OK", (sender3, e3) => { })
                    .SetMessage("Could not upload data to server because no connection was detected.")
                    .SetTitle("No Internet")
                    .Show();
                return;
            }

            Task running = new Task(() =>
            {
                // The confirm dialog is only posted to the UI thread. The task goes on to the
                // upload below without waiting for the answer, and only "Yes" closes the incident.
                RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(this)
                        .SetPositiveButton("Yes", (sender3, e3) =>
                        {
                            RunOnUiThread(() =>
                            {
                                string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                                // Opens sarman.db in the personal folder. The two ? placeholders
                                // are bound in order: the current time, formatted as text in the
                                // current culture, and the stored SARMAN token. Every incident row
                                // with that token is marked closed.
                                var dbSARMAN = new SQLite.SQLiteConnection(System.IO.Path.Combine(folder, "sarman.db"), true);

                                dbSARMAN.Execute("UPDATE Incidents set Status='Closed', Closed=?, Reason_Closed='Incident Closed by user' where token=?", DateTime.Now.ToString(), PUB.Settings.SARMANToken);
                                dbSARMAN.Close();

                                // After the incident rows are updated, the shared in-memory entity
                                // collection is emptied.
                                PUB.TrackerEntities.Clear();
                            });

                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, "Data Sent", ToastLength.Short).Show();
                            });
                        })
                        .SetNegativeButton("No", (sender2, e2) => { })
                        .SetMessage("This incident will be closed.")
                        .SetTitle("Close Incident")
                        .Show();

                });

                RunOnUiThread(() =>
                {
                });



                bool success = true;

                int succeededToCloud = 0;
                int failedToCloud = 0;
                int syncedToServer = 0;

                // The same upload as btnSyncNow_Click: one push, chosen by IncidentType, when
                // there is at least one POI.
                if (PUB.Entities.GetPOIs().Count<POI>() > 0)
                {
                    if (PUB.Settings.IncidentType == "VPRS")
                    {
                        if (VPRSService.PushVPRSFileToServer())
                        {
                            succeededToCloud++;
                        }
                        else
                        {
                            success = false;
                            failedToCloud++;
                        }
                    }
                    else
                    {
                        // Sending to Braririo Server
                        if (POI.PushPOIFileToServer())
                        {
                            succeededToCloud++;
                        }
                        else
                        {
                            success = false;
                            failedToCloud++;
                        }
                    }
                    
                    syncedToServer++;
                }
                if (success)
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "Data Sent", ToastLength.Short).Show();
                    });
                }

            });

            running.Start();
        }

        /// <summary>
        /// Adds three items to the options menu, identified only by their titles. Returning true
        /// lets the menu be shown.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            menu.Add("Positions");
            menu.Add("Edit");
            menu.Add("Locate");
            return true;
        }

        /// <summary>
        /// The sender must be an ImageView, or the cast throws.
        /// </summary>
        private void OnImageViewClick(object sender, System.EventArgs e)
        {
            ((ImageView)sender).ShowContextMenu();
        }

        /// <summary>
        /// Adds one header cell to the row: a white, centred TextView with vertical padding, tagged
        /// with the column name. It returns the same row, which SetupDevices assigns back after
        /// each call.
        /// </summary>
        private TableRow AddColumnToHeader(TableRow tableHeaderRow, ViewGroup.LayoutParams cellParams, string tag, string text)
        {
            var tagTextView = new TextView(this);
            tagTextView.LayoutParameters = cellParams;
            tagTextView.Tag = tag;
            tagTextView.Text = text;
            tagTextView.SetPadding(0, 10, 0, 10);
            tagTextView.SetTextColor(Android.Graphics.Color.White);
            tagTextView.TextAlignment = TextAlignment.Center;
            tableHeaderRow.AddView(tagTextView);

            return tableHeaderRow;
        }

        /// <summary>
        /// Fills the Settings tab: map profile spinner, coordinate-system buttons, drive selection,
        /// and two checkboxes. These handlers change PUB.Settings in memory only; OnBackPressed
        /// saves them.
        /// </summary>
        private void SetupSettings()
        {
            spinner = FindViewById<Spinner>(Resource.Id.spinnerMapProfile);
            // Attached before the adapter is set, like the minutes spinner. Spinner_ItemSelected
            // acts only when the position differs from the stored profile.
            spinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(Spinner_ItemSelected);
            var adapter = ArrayAdapter.CreateFromResource(this, Resource.Array.mapprofile_array, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;

            // The profile is stored as a spinner position. A position at or past the item count
            // falls back to the first item.
            if(PUB.Settings.MapProfile < adapter.Count)
            {
                spinner.SetSelection(PUB.Settings.MapProfile);
            }
            else
            {
                spinner.SetSelection(0);
            }
            

            rbOSNG = FindViewById<RadioButton>(Resource.Id.rbOSNG);
            rbOS10FigGridRef = FindViewById<RadioButton>(Resource.Id.rbOS10FigGridRef);
            rbOS8FigGridRef = FindViewById<RadioButton>(Resource.Id.rbOS8FigGridRef);
            rbOS6FigGridRef = FindViewById<RadioButton>(Resource.Id.rbOS6FigGridRef);
            rbWGS84 = FindViewById<RadioButton>(Resource.Id.rbWGS84);
            rbOSING = FindViewById<RadioButton>(Resource.Id.rbOSING);
            rbOSI10FigGridRef = FindViewById<RadioButton>(Resource.Id.rbOSI10FigGridRef);
            rbOSI8FigGridRef = FindViewById<RadioButton>(Resource.Id.rbOSI8FigGridRef);
            rbOSI6FigGridRef = FindViewById<RadioButton>(Resource.Id.rbOSI6FigGridRef);

            // One listener serves all nine buttons. It ignores uncheck events, so only the newly
            // checked button writes CoordSysId. The buttons map to ids 0 to 8 in the order they
            // were looked up.
            EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs> radioListener = null;
            radioListener = (sender, e) => {
                var radioButton = (RadioButton)sender;

                if (!radioButton.Checked)
                {
                    return; // No need to worry about radioButton being unchecked
                }

                if (radioButton == rbOSNG)
                {
                    PUB.Settings.CoordSysId = 0;
                }
                else if (radioButton == rbOS10FigGridRef)
                {
                    PUB.Settings.CoordSysId = 1;
                }
                else if (radioButton == rbOS8FigGridRef)
                {
                    PUB.Settings.CoordSysId = 2;
                }
                else if (radioButton == rbOS6FigGridRef)
                {
                    PUB.Settings.CoordSysId = 3;
                }
                else if (radioButton == rbWGS84)
                {
                    PUB.Settings.CoordSysId = 4;
                }
                else if (radioButton == rbOSING)
                {
                    PUB.Settings.CoordSysId = 5;
                }
                else if (radioButton == rbOSI10FigGridRef)
                {
                    PUB.Settings.CoordSysId = 6;
                }
                else if (radioButton == rbOSI8FigGridRef)
                {
                    PUB.Settings.CoordSysId = 7;
                }
                else if (radioButton == rbOSI6FigGridRef)
                {
                    PUB.Settings.CoordSysId = 8;
                }
                
            };
            // Attached before the stored choice is restored below, so checking that button runs
            // the listener and writes back the same id.
            rbOSNG.CheckedChange += radioListener;
            rbOS10FigGridRef.CheckedChange += radioListener;
            rbOS8FigGridRef.CheckedChange += radioListener;
            rbOS6FigGridRef.CheckedChange += radioListener;
            rbWGS84.CheckedChange += radioListener;
            rbOSING.CheckedChange += radioListener;
            rbOSI10FigGridRef.CheckedChange += radioListener;
            rbOSI8FigGridRef.CheckedChange += radioListener;
            rbOSI6FigGridRef.CheckedChange += radioListener;

            RadioButton selectedCoordSystem;

            // Ids outside 0–8 leave every button as the layout defines it.
            switch (PUB.Settings.CoordSysId)
            {
                case 0: selectedCoordSystem = rbOSNG; break;
                case 1: selectedCoordSystem = rbOS10FigGridRef; break;
                case 2: selectedCoordSystem = rbOS8FigGridRef; break;
                case 3: selectedCoordSystem = rbOS6FigGridRef; break;
                case 4: selectedCoordSystem = rbWGS84; break;
                case 5: selectedCoordSystem = rbOSING; break;
                case 6: selectedCoordSystem = rbOSI10FigGridRef; break;
                case 7: selectedCoordSystem = rbOSI8FigGridRef; break;
                case 8: selectedCoordSystem = rbOSI6FigGridRef; break;
                default: selectedCoordSystem = null; break;
            }

            if (selectedCoordSystem != null)
            {
                selectedCoordSystem.Checked = true;
            }

            // Hides the group that doesn't belong to the current map profile.
            SetVisibleCoordSystems();

            Button btnSelectNewDrive = FindViewById<Button>(Resource.Id.btnSelectNewDrive);
            TextView txtDriveInfo = FindViewById<TextView>(Resource.Id.txtDriveInfo);
            // After confirmation, the drive picker is opened and this activity finishes, so the
            // menu isn't left behind it.
            btnSelectNewDrive.Click += delegate {
                new AlertDialog.Builder(this)
                    .SetPositiveButton("Yes", (sender2, e2) => {
                        var selectDriveActivity = new Intent(this, typeof(SelectDriveActivity));
                        StartActivity(selectDriveActivity);

                        this.Finish();
                    })
                    .SetNegativeButton("No", (sender2, e2) => { })
                    .SetMessage("Select New Drive?")
                    .SetTitle("Select New Drive?")
                    .Show();
            };

            // With one storage location or none, the drive button and info line are hidden.
            // Otherwise the "$DATA_LOCATION$" placeholder in the layout text is replaced with the
            // display name of the current data folder.
            List<SelectDriveActivity.StorageUtils.StorageInfo> storageList = SelectDriveActivity.StorageUtils.GetStorageList(this.BaseContext, this);

            if (storageList.Count <= 1)
            {
                btnSelectNewDrive.Visibility = ViewStates.Gone;
                txtDriveInfo.Visibility = ViewStates.Gone;
            }
            else
            {
                var storageInfo = new SelectDriveActivity.StorageUtils.StorageInfo(PUB.Settings.Folder, 0);
                txtDriveInfo.Text = txtDriveInfo.Text.Replace("$DATA_LOCATION$", storageInfo.getDisplayName());
            }


            /**
             * Enhanced Label Settings
             */
            CheckBox chkEnhLabel = FindViewById<CheckBox>(Resource.Id.chkEnhLabel);
            chkEnhLabel.Checked = PUB.Settings.ShowEnhancedLabels;
            // The entities are reloaded so labels are rebuilt with the new setting. Invalidate can
            // be used directly, since checkbox events arrive on the UI thread.
            chkEnhLabel.CheckedChange += delegate {
                PUB.Settings.ShowEnhancedLabels = chkEnhLabel.Checked;
                PUB.ReloadEntities();
                PUB.MapView.Invalidate();
            };

            /**
             * Lock Whilst Entering Data
             */
            CheckBox chkLock = FindViewById<CheckBox>(Resource.Id.chkLock);
            chkLock.Checked = PUB.Settings.LockWhenRecording;
            // Stored in memory only; it is written when the menu is left by the back button.
            chkLock.CheckedChange += delegate {
                PUB.Settings.LockWhenRecording = chkLock.Checked;
            };
        }

        /// <summary>
        /// Profile 0 shows only the four GB grid options, and profile 1 only the four Irish ones.
        /// Any other profile leaves visibility unchanged. WGS84 is never hidden, which is why
        /// Spinner_ItemSelected falls back to it.
        /// </summary>
        void SetVisibleCoordSystems()
        {
            if (PUB.Settings.MapProfile == 0) // UK
            {
                rbOSING.Visibility = ViewStates.Gone;
                rbOSI10FigGridRef.Visibility = ViewStates.Gone;
                rbOSI8FigGridRef.Visibility = ViewStates.Gone;
                rbOSI6FigGridRef.Visibility = ViewStates.Gone;
                rbOSNG.Visibility = ViewStates.Visible;
                rbOS10FigGridRef.Visibility = ViewStates.Visible;
                rbOS8FigGridRef.Visibility = ViewStates.Visible;
                rbOS6FigGridRef.Visibility = ViewStates.Visible;

            }
            else if (PUB.Settings.MapProfile == 1) // IRE
            {
                rbOSNG.Visibility = ViewStates.Gone;
                rbOS10FigGridRef.Visibility = ViewStates.Gone;
                rbOS8FigGridRef.Visibility = ViewStates.Gone;
                rbOS6FigGridRef.Visibility = ViewStates.Gone;
                rbOSING.Visibility = ViewStates.Visible;
                rbOSI10FigGridRef.Visibility = ViewStates.Visible;
                rbOSI8FigGridRef.Visibility = ViewStates.Visible;
                rbOSI6FigGridRef.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Applies a new map profile only when the position differs from the stored one. A
        /// selection event that repeats the stored position does nothing.
        /// </summary>
        private void Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            
            if(PUB.Settings.MapProfile != e.Position)
            {
                PUB.Settings.MapProfile = e.Position;
                SetVisibleCoordSystems();

                // When Coord.IsCoordSysInCurrentMapProfile reports false, the system falls back to
                // WGS84 (id 4). Checking its button also runs the radio listener, which writes 4
                // again.
                if(Coord.IsCoordSysInCurrentMapProfile() == false)
                {
                    PUB.Settings.CoordSysId = 4;
                    rbWGS84.Checked = true;
                }

                // The map states are set for the new profile before the entities are reloaded and
                // the map is redrawn.
                PUB.SetMapVisibleStatesForCurrentMapProfile();

                PUB.ReloadEntities();
                PUB.MapView.Invalidate();
            }
        }

        /// <summary>
        /// Stores the spinner position, not a minute value, and gives the VPRS countdown its new
        /// length. Config is saved on every selection, changed or not.
        /// </summary>
        private void SpinnerMinutes_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;

            if (PUB.Settings.VPRSSyncMinutes != e.Position)
            {
                PUB.Settings.VPRSSyncMinutes = e.Position;
                // The position counts whole minutes: position 3 gives 180 seconds, and position 0
                // gives 0.
                PUB.vprs.TimerSecondsDefault = e.Position * 60;
            }

            PUB.SaveConfig();
        }
        
    }
}
