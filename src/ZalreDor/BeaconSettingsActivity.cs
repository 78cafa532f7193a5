/*
 * Settings activity whose creation defers to the base Activity and which closes itself on back
 * press.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Widget;
using ZalreDor.Common;

namespace ZalreDor
{
    [Activity(Label = "BeaconSettings")]
    public class BeaconSettingsActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        void SetupForm()
        {
        }

        void Save_button_Click(object sender, EventArgs e)
        {
        }

        public override void OnBackPressed()
        {
            // Finish ends the activity directly instead of using the default back handling.
            Finish();
        }
    }
}
