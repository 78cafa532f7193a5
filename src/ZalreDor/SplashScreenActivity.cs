using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using ZalreDor.Common;

namespace ZalreDor
{
    /// <summary>
    /// The start: loads the settings, creates the folders, databases and services, loads the maps
    /// and entities into PUB, then hands over to the main screen.
    /// </summary>
    [Activity(Label = "ZalreDor", MainLauncher = true, Theme = "@style/Theme_DarkNoActionBar")]
    public class SplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            PUB.BaseContext = ApplicationContext;
            PUB.LoadConfig();
            if (PUB.Settings.Folder.Length == 0)
            {
                PUB.Settings.Folder = GetExternalFilesDirs(null)[0].AbsolutePath;
            }
            PUB.UserDataFolder = PUB.Settings.Folder + "/UserData";
            if (PUB.Settings.UserDataFolder.Length == 0)
            {
                PUB.Settings.UserDataFolder = PUB.UserDataFolder;
            }
            MxpData.MapsFolder = PUB.Settings.Folder + "/Maps";
            Directory.CreateDirectory(MxpData.MapsFolder);
            Directory.CreateDirectory(PUB.Settings.UserDataFolder);
            PUB.SaveConfig();

            Activation.Load();

            new Schema();
            SARMANData.CreateDatabaseTables();
            TrackerData.CreateDatabaseTables();

            PUB.locator = new LocatorService(this);
            PUB.beacon = new BeaconService(this);
            PUB.vprs = new VPRSService(this);
            // Timed VPRS sync (type 0) sends the points every chosen interval from the start.
            if (PUB.Settings.VPRSSyncType == 0)
            {
                PUB.vprs.VPRSSyncTimer.Start();
            }
            PUB.tracker = new TrackerService();

            PUB.Maps.Load(this);
            PUB.SetMapVisibleStatesForCurrentMapProfile();
            PUB.LoadEntities(PUB.Settings.UserDataFolder);
            PUB.LoadTrackerEntitiesFromDB();

            StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
