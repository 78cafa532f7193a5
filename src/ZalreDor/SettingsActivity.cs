using Android.App;
using Android.OS;

namespace ZalreDor
{
	/// <summary>
	/// The Settings tab's type; MenuActivity builds the tab itself.
	/// </summary>
	[Activity (Label = "Settings")]
	public class SettingsActivity : Activity
	{
		protected override void OnCreate ( Bundle bundle )
		{
			base.OnCreate ( bundle );
		}
	}
}
