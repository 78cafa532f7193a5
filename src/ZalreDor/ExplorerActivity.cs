/*
 * Shows two tabs, Maps and Routes. Each rebuilds the same explorer_items layout as a list of
 * checkboxes that set visibility directly on the shared PUB map and route objects, and a long
 * press deletes an item after a Yes/No prompt. CurrentState records which tab built the list and
 * decides what the synchronise button does: open FileSyncActivity for maps, or upload every track
 * log route to the server on a background task. SetupButtons must run after each load, because
 * SetContentView replaces the buttons and the load sets CurrentState.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Color = Android.Graphics.Color;
using ZalreDor.Common;

namespace ZalreDor
{
    [Activity(Label = "Explorer")]
    public class ExplorerActivity : Activity
    {
        /// <summary>
        /// Set by LoadMapView or LoadRouteView; SetupButtons and the synchronise handler branch on
        /// it.
        /// </summary>
        private enum ExplorerState { MapsView, RoutesView };
        private ExplorerState CurrentState;

        private Button ExplorerButtonSynchronise = null;
        private Button ExplorerButtonActivation = null;

        /// <summary>
        /// The number of listed routes whose filename starts with "track_" in any case. It is
        /// recounted on every route load, and a count of zero disables Upload.
        /// </summary>
        private int NumberOfTrackLogs;

        /// <summary>
        /// No content view is set here. Each tab's TabSelected handler first inflates the layout
        /// and then wires the buttons, in that order.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetTheme(Resource.Style.Theme_Braririo_Dark);

            ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;

            ActionBar.Tab tab_maps = ActionBar.NewTab();
            tab_maps.SetText("Maps");
            tab_maps.TabSelected += (object sender, ActionBar.TabEventArgs args) =>
            {
                LoadMapView();
                SetupButtons();
            };
            ActionBar.AddTab(tab_maps);

            ActionBar.Tab tab_routes = ActionBar.NewTab();
            tab_routes.SetText("Routes");
            tab_routes.TabSelected += (object sender, ActionBar.TabEventArgs args) =>
            {
                LoadRouteView();
                SetupButtons();
            };
            ActionBar.AddTab(tab_routes);
        }

        /// <summary>
        /// The buttons are looked up again because each load calls SetContentView and so creates
        /// new button views, and a Click handler is attached to each new instance. On the routes
        /// tab with NumberOfTrackLogs at 0, Upload is disabled.
        /// </summary>
        public void SetupButtons()
        {
            this.ExplorerButtonSynchronise = FindViewById<Button>(Resource.Id.ExplorerButtonSynchronise);
            this.ExplorerButtonSynchronise.Click += ExplorerButtonSynchronise_Click;

            if (this.CurrentState == ExplorerState.MapsView)
            {
                ExplorerButtonSynchronise.Text = "Synchronise";
            }
            else if (this.CurrentState == ExplorerState.RoutesView)
            {
                ExplorerButtonSynchronise.Text = "Upload";
                if (this.NumberOfTrackLogs==0){
                    ExplorerButtonSynchronise.Enabled=false;
                }
            }

            this.ExplorerButtonActivation = FindViewById<Button>(Resource.Id.ExplorerButtonActivation);
            this.ExplorerButtonActivation.Click += ExplorerButtonActivation_Click;

        }
			
        /// <summary>
        /// Back just closes the explorer.
        /// </summary>
        public override void OnBackPressed() {
            Finish();
        }

        /// <summary>
        /// Lists maps in the current map profile, highest ZoomMax first: a map with ZoomMax 18
        /// comes before one with 12. Ticking a box sets the map's Visible flag at once, with no
        /// separate save.
        /// </summary>
        private void LoadMapView()
        {
            SetContentView(Resource.Layout.explorer_items);

            LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.ExplorerItemsLinerLayout);
            var maps = PUB.Maps.OrderByDescending(a => a.ZoomMax);
            foreach (var m in maps)
            {
                if (m.IsMapInCurrentMapProfile())
                {
                    CheckBox cb = new CheckBox(base.BaseContext);
                    cb.Text = m.Name;
                    cb.Checked = m.Visible;
                    cb.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) => { m.Visible = cb.Checked; };
                    cb.LongClickable = true;
                    cb.LongClick += (object sender, View.LongClickEventArgs e) =>
                    {
                        // After deletion the list is rebuilt and the buttons wired again, so the
                        // deleted map's checkbox disappears. Choosing No has no handler and leaves
                        // the map.
                        YesNoPrompt("Delete Map?", "Are you sure you wish to delete this map?", (object sender2, DialogClickEventArgs e2) =>
                        {
                            m.Delete();
                            LoadMapView();
                            SetupButtons();

                        }, null);

                    };

                    // Activated maps are listed in black, others in red.
                    if (m.Activated)
                    {
                        cb.SetTextColor(Color.Black);
                    }
                    else
                    {
                        cb.SetTextColor(Color.Red);
                    }


                    cb.SetHighlightColor(Color.Black);
                    linearLayout.AddView(cb);
                }
            }

            SetTheme(Resource.Style.Theme_Braririo_Dark);
            this.CurrentState = ExplorerState.MapsView;
        }

        /// <summary>
        /// Lists routes by name, skipping any whose filename is exactly "SARMAN". The loop counts
        /// track logs among the listed routes as it goes.
        /// </summary>
        private void LoadRouteView()
        {
            SetContentView(Resource.Layout.explorer_items);

            LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.ExplorerItemsLinerLayout);
            var routes = PUB.Entities.GetRoutes().OrderBy(a => a.name);
            NumberOfTrackLogs = 0;
            foreach (var r in routes)
            {
                if (r.filename != "SARMAN") { 
                    CheckBox cb = new CheckBox(base.BaseContext);
                    cb.Text = r.name;
                    cb.Checked = r.show;
                    // The checkbox writes straight into the route's show flag.
                    cb.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) => { r.show = cb.Checked; };
                    cb.LongClickable = true;
                    cb.LongClick += (object sender, View.LongClickEventArgs e) =>
                    {
                        YesNoPrompt("Delete Route?", "Are you sure you wish to delete this route?", (object sender2, DialogClickEventArgs e2) => {

                            // GPX.DeleteRoute gets the user data folder and the shared entities;
                            // afterwards the list and the track log count are rebuilt.
                            GPX.DeleteRoute(r, PUB.Settings.UserDataFolder, PUB.Entities);

                            LoadRouteView();
                            SetupButtons();
                        }, null);

                    };

                    cb.SetTextColor(Color.Black);
                    cb.SetHighlightColor(Color.Black);

                // This is a case-insensitive prefix test: "Track_01.gpx" counts, "mytrack_01.gpx"
                // does not.
                if (r.filename.ToLower().StartsWith("track_"))
                {
                        NumberOfTrackLogs++;
                }
                    linearLayout.AddView(cb);
                }
            }

            SetTheme(Resource.Style.Theme_Braririo_Dark);
            this.CurrentState = ExplorerState.RoutesView;
        }

        /// <summary>
        /// Builds and shows a two-button dialog. Either handler may be null, and that button then
        /// only closes the dialog.
        /// </summary>
        private void YesNoPrompt(string title, string message, EventHandler<DialogClickEventArgs> yesFunc, EventHandler<DialogClickEventArgs> noFunc)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this)
                .SetPositiveButton("Yes", yesFunc)
                .SetNegativeButton("No", noFunc)
                .SetMessage(message)
                .SetTitle(title);
            builder.Show();
        }

        /// <summary>
        /// In the maps state this opens FileSyncActivity. In the routes state it asks for
        /// confirmation, checks for a connection, then uploads inside a task, and every UI change
        /// from that task is posted back with RunOnUiThread.
        /// </summary>
        private void ExplorerButtonSynchronise_Click(object sender, EventArgs e)
        {
            if (this.CurrentState == ExplorerState.MapsView)
            {
                Intent intent = new Intent(this, typeof(FileSyncActivity));
                StartActivity(intent);
            }
            else if (this.CurrentState == ExplorerState.RoutesView)
            {
                YesNoPrompt("Sync Data", "Sync location data to the server?", (object sender2, DialogClickEventArgs e2) => {

                    // Without a connection, only an informational dialog is shown and no task is
                    // started.
                    if (!PUB.CheckForInternetConnection())
                    {
                        Android.App.AlertDialog.Builder builder_noInternet = new Android.App.AlertDialog.Builder(this)
                            .SetPositiveButton("OK", (object sender3, DialogClickEventArgs e3) => { return; })
                            .SetMessage("Could not upload files to server because no connection was detected.")
                            .SetTitle("No Internet");
                        builder_noInternet.Show();
                        return;
                    }

                    // The progress bar is shown and both buttons are disabled while the routes
                    // upload.
                    var syncTask = new System.Threading.Tasks.Task(() =>
                    {
                        this.RunOnUiThread(() =>
                        {
                            FindViewById(Resource.Id.IndeterminateBar).Visibility = ViewStates.Visible;
                            ExplorerButtonActivation.Enabled = false;
                            ExplorerButtonSynchronise.Enabled = false;
                        });

                        // success stays true only if every PushRouteToServer call returns true.
                        // With no track logs nothing is tried, and the success dialog reports 0
                        // files.
                        bool success = true;
                        int success_count = 0;
                        int fail_count = 0;
                        int total = 0;

                        foreach (Route route in PUB.Entities.GetRoutes())
                        {
                            // Every track log, as counted above, is uploaded, not just the
                            // listed ones.
                            if (route.filename.ToLower().StartsWith("track_"))
                            {
                                if (LocatorService.PushRouteToServer(route))
                                {
                                    
                                    success_count++;
                                }
                                else
                                {
                                    success = false;
                                    fail_count++;
                                }
                                total++;
                            }
                        }

                        // The bar is hidden and both buttons enabled again, whatever the outcome,
                        // before the result dialog.
                        this.RunOnUiThread(() =>
                        {
                            FindViewById(Resource.Id.IndeterminateBar).Visibility = ViewStates.Gone;
                            ExplorerButtonActivation.Enabled = true;
                            ExplorerButtonSynchronise.Enabled = true;
                        });

                        // The counts go into the message: 1 failure among 3 track logs shows
                        // "Failed to upload 1 of 3 files to the server."
                        if (success){
                            this.RunOnUiThread(() => {
                                Android.App.AlertDialog.Builder builder_succeed = new Android.App.AlertDialog.Builder(this)
                                .SetPositiveButton("OK", (object sender3, DialogClickEventArgs e3) => { return; })
                                .SetMessage("Successfully uploaded " + success_count + " files to the server.")
                                .SetTitle("Sync Successful.");
                                builder_succeed.Show();
                            });
                            
                        }
                        else{
                            this.RunOnUiThread(() => {
                            Android.App.AlertDialog.Builder builder_failed = new Android.App.AlertDialog.Builder(this)
                                .SetPositiveButton("OK", (object sender3, DialogClickEventArgs e3) => { return; })
                                .SetMessage("Failed to upload " + fail_count + " of " + total + " files to the server.")
                                .SetTitle("Sync Failed.");
                            builder_failed.Show();
                            });
                        }

                    });

                    // A Task built with its constructor does nothing until Start is called.
                    syncTask.Start();


                }, (object sender2, DialogClickEventArgs e2) => { return; });
            }

        }

        /// <summary>
        /// Opens ActivationActivity; the intent carries no extras.
        /// </summary>
        private void ExplorerButtonActivation_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(ActivationActivity));
            StartActivity(intent);
        }


    }
}
