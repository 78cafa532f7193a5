using Android.App;
using Android.OS;

namespace ZalreDor
{
	/// <summary>
	/// The TrackerSettings tab's type; MenuActivity builds the tab itself.
	/// </summary>
	[Activity (Label = "TrackerSettings")]
	public class TrackerSettingsActivity : Activity
	{
		protected override void OnCreate ( Bundle bundle )
		{
			base.OnCreate ( bundle );
		}
	}
}
