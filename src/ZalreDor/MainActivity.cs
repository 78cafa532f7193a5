using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;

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
            PUB.MapView.Invalidate();
        }

        public void OnLocationChanged(Location location)
        {
            if (PUB.locator.NewLocation(location))
            {
                PUB.MapView.Invalidate();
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
            menu.Add(PUB.locator.IsRecording ? StopRecording : RecordTrack);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.TitleFormatted.ToString())
            {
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
    }
}
