using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalreDor.Common;

namespace ZalreDor
{
    /// <summary>
    /// The main screen: the map with the TraceR and tracker status texts. GPS fixes go to the
    /// locator and redraw the map; the options menu opens the other screens.
    /// </summary>
    [Activity(Label = "ZalreDor", Theme = "@style/AppTheme")]
    public class MainActivity : Activity, ILocationListener
    {
        const string RecordTrack = "Record Track";
        const string StopRecording = "Stop Recording";
        const string MenuItem = "Menu";
        const string TraceR = "TraceR";
        const string AddPointItem = "Add Point";
        const string Explorer = "Explorer";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.main);

            PUB.MapView = FindViewById<MapView>(Resource.Id.mapView);
            PUB.BeaconStatus = FindViewById<TextView>(Resource.Id.txtBeaconStatus);
            PUB.TrackerStatus = FindViewById<TextView>(Resource.Id.txtTrackerStatus);

            var locationManager = (LocationManager)GetSystemService(LocationService);
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 1000, 0, this);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            // Settings or the activation may have changed on the screen that was on top.
            InvalidateOptionsMenu();
            PUB.MapView.Invalidate();
        }

        public void OnLocationChanged(Location location)
        {
            if (PUB.locator.NewLocation(location))
            {
                PUB.MapView.Invalidate();
                InvalidateOptionsMenu();
            }
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(MenuItem);
            if (Activation.IsBeaconUser())
            {
                menu.Add(TraceR);
            }
            if (Activation.IsSARMANUser() || Activation.IsVPRSUser())
            {
                // A point is added where the user stands, so it needs a GPS fix.
                menu.Add(AddPointItem).SetEnabled(PUB.locator.cur_location != null);
            }
            menu.Add(Explorer);
            menu.Add(PUB.locator.IsRecording ? StopRecording : RecordTrack);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.TitleFormatted.ToString())
            {
                case MenuItem:
                    StartActivity(new Intent(this, typeof(MenuActivity)));
                    break;
                case TraceR:
                    StartActivity(new Intent(this, typeof(BeaconActivity)));
                    break;
                case AddPointItem:
                    AddPoint();
                    break;
                case Explorer:
                    StartActivity(new Intent(this, typeof(ExplorerActivity)));
                    break;
                case RecordTrack:
                    PUB.locator.BeginRecord();
                    item.SetTitle(StopRecording);
                    break;
                case StopRecording:
                    PUB.locator.EndRecord();
                    item.SetTitle(RecordTrack);
                    PUB.MapView.Invalidate();
                    break;
            }
            return true;
        }

        /// <summary>
        /// Asks for the new point's details and adds it where the user stands: a name and a note
        /// for a SARMAN incident, the VPRS details and type for a VPRS one. A SARMAN point needs a
        /// name; a VPRS point's occupants are empty or a number ("3" or "3+"), which the map shows.
        /// With sync type 1 (on save) the points are pushed at once, as Sync Now does.
        /// </summary>
        void AddPoint()
        {
            bool vprs = PUB.Settings.IncidentType == "VPRS";
            View view = LayoutInflater.Inflate(vprs ? Resource.Layout.add_vprs_point : Resource.Layout.add_point, null);
            Func<int, string> text = id => view.FindViewById<EditText>(id).Text;
            new AlertDialog.Builder(this)
                .SetTitle(vprs ? "Add VPRS Point" : "Add Point")
                .SetView(view)
                .SetNegativeButton("Cancel", (sender, e) => { })
                .SetPositiveButton("Save", (sender, e) =>
                {
                    string occupants = vprs ? text(Resource.Id.txtPoiOccupants) : "";
                    short number;
                    string refusal = !vprs && text(Resource.Id.txtPoiName).Trim().Length == 0 ? "Please enter a name for the point."
                        : occupants.Length > 0 && !short.TryParse(occupants.Replace("+", ""), out number) ? "Occupants must be a number, e.g. 3 or 3+." : null;
                    if (refusal != null)
                    {
                        Toast.MakeText(this, refusal, ToastLength.Long).Show();
                        return;
                    }
                    POI poi = vprs
                        ? new POI(PUB.locator.cur_location, occupants, text(Resource.Id.txtPoiContactName), text(Resource.Id.txtPoiAddress),
                            text(Resource.Id.txtPoiPostCode), text(Resource.Id.txtPoiPhone), text(Resource.Id.txtPoiEmail), text(Resource.Id.txtPoiInformation),
                            view.FindViewById<RadioButton>(Resource.Id.rbVPRSType2).Checked ? 2 : view.FindViewById<RadioButton>(Resource.Id.rbVPRSType3).Checked ? 3 : 1)
                        : new POI(PUB.locator.cur_location, text(Resource.Id.txtPoiName), text(Resource.Id.txtPoiNote));
                    PUB.Entities.Add(poi);
                    PUB.MapView.Invalidate();
                    if (PUB.Settings.VPRSSyncType == 1)
                    {
                        Task.Run(() =>
                        {
                            bool sent = PUB.CheckForInternetConnection() && (vprs ? VPRSService.PushVPRSFileToServer() : POI.PushPOIFileToServer());
                            RunOnUiThread(() => Toast.MakeText(this, sent ? "Data Sent to Admin" : "The points could not be sent; Sync Now sends them later.", ToastLength.Long).Show());
                        });
                    }
                })
                .Show();
        }
    }
}
