using Android.App;
using Android.OS;

namespace ZalreDor
{
	/// <summary>
	/// The About tab's type; MenuActivity builds the tab itself.
	/// </summary>
	[Activity (Label = "About")]
	public class AboutActivity : Activity
	{
		protected override void OnCreate ( Bundle bundle )
		{
			base.OnCreate ( bundle );
		}
	}
}
