/*
 * Builds one button for each app-specific external files folder that Android reports, in the order
 * GetExternalFilesDirs returns them. Each button is labelled with its folder path. Tapping a
 * button stores that folder, and a UserData folder under it, in the shared settings and writes
 * them to the config file. It then restarts the app at the splash screen with the task cleared.
 * StorageUtils turns the directory array into StorageInfo entries and skips null ones.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ZalreDor
{
    /// <summary>
    /// Lists the device's storage places; choosing one makes it the app's folder and starts the
    /// app again from the splash screen, which loads the maps and data kept there.
    /// </summary>
    [Activity(Label = "Select Drive")]
    public class SelectDriveActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.select_drive);

            var layout = FindViewById<LinearLayout>(Resource.Id.layoutDrives);
            foreach (var storage in StorageUtils.GetStorageList(BaseContext, this))
            {
                var button = new Button(this);
                button.Text = storage.getDisplayName();
                // Each handler captures its own storage, because from C# 5 on a foreach loop gives
                // a fresh variable on each pass.
                button.Click += delegate
                {
                    PUB.Settings.Folder = storage.path;
                    PUB.Settings.UserDataFolder = storage.path + "/UserData";
                    // PUB.SaveConfig logs and swallows a write failure, so the restart below goes
                    // ahead even when the settings could not be saved.
                    PUB.SaveConfig();

                    var intent = new Intent(this, typeof(SplashScreenActivity));
                    // ClearTask together with NewTask removes every activity of the task, this one
                    // and the map screen included, so the splash screen starts alone.
                    intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                    StartActivity(intent);
                    Finish();
                };
                layout.AddView(button);
            }
        }

        public static class StorageUtils
        {
            public class StorageInfo
            {
                public readonly string path;
                public readonly int number;

                public StorageInfo(string path, int number)
                {
                    this.path = path;
                    this.number = number;
                }

                public string getDisplayName()
                {
                    return path;
                }
            }

            /// <summary>
            /// The app's folder on each storage place the device has, the built-in one first.
            /// </summary>
            public static List<StorageInfo> GetStorageList(Context context, Activity activity)
            {
                var list = new List<StorageInfo>();
                // GetExternalFilesDirs(null) returns one entry per storage volume, with null where
                // a volume is not available at the moment; the null check drops those.
                Java.IO.File[] dirs = context.GetExternalFilesDirs(null);
                for (int i = 0; i < dirs.Length; i++)
                {
                    if (dirs[i] != null)
                    {
                        // number keeps the index in that array, so after a skipped null entry the
                        // numbers have a gap, for example 0 and 2.
                        list.Add(new StorageInfo(dirs[i].AbsolutePath, i));
                    }
                }
                return list;
            }
        }
    }
}
