/*
 * Activity whose creation only delegates to the base class, so it sets no content of its own.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ZalreDor.Common;

namespace ZalreDor
{
	[Activity (Label = "SettingsEntry")]
	public class VPRSSettingsActivity : Activity
	{
		protected override void OnCreate ( Bundle bundle )
		{
			base.OnCreate ( bundle );
		}
	}
}
