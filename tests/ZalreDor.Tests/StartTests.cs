/*
 * Starts the app from its launcher and checks the main screen's views, the created folders, and
 * that saved settings survive a restart.
 */
using System.IO;
using Android.App;
using Android.Widget;
using Xunit;

namespace ZalreDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void LauncherBringsUpTheMainScreen()
        {
            Activity main = AppHost.Start();

            Assert.IsType<MainActivity>(main);
            Assert.Single(Host.Stack);
            Assert.Same(PUB.MapView, main.FindViewById<MapView>(Resource.Id.mapView));
            // With TraceR never started, the beacon status reads Not Running.
            Assert.Equal("TraceR: Not Running", main.FindViewById<TextView>(Resource.Id.txtBeaconStatus).Text);
            Assert.Same(PUB.TrackerStatus, main.FindViewById<TextView>(Resource.Id.txtTrackerStatus));
            Assert.True(Directory.Exists(PUB.Settings.UserDataFolder));
            Assert.True(Directory.Exists(AppHost.MapsFolder));
        }

        [Fact]
        public void SavedSettingsAreReadAtTheNextStart()
        {
            AppHost.Start();
            PUB.Settings.CoordSysId = 7;
            PUB.Settings.BeaconMode = Config.BeaconModeOptions.Location;
            PUB.Settings.VPRSUser = "Ann";
            PUB.SaveConfig();

            // Settings are replaced with a fresh Config before the restart, so the values checked
            // can only come from the saved file. The unset SARMAN token reads back as empty.
            PUB.Settings = new Config();
            AppHost.Restart();

            Assert.Equal(7, PUB.Settings.CoordSysId);
            Assert.Equal(Config.BeaconModeOptions.Location, PUB.Settings.BeaconMode);
            Assert.Equal("Ann", PUB.Settings.VPRSUser);
            Assert.Equal("", PUB.Settings.SARMANToken);
        }
    }
}
