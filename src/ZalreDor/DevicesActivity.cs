/*
 * Shows the Devices layout as this activity's whole content when it is created.
 */
using Android.App;
using Android.OS;
using ZalreDor;

namespace ZalreDor
{
	[Activity(Label = "Devices")]
	public class DevicesActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Devices);
		}
	}
}
