// Stand-in for Android.Content (Context, Intent, ...), Android.Content.PM and Android.Content.Res of
// Mono.Android. Every context answers from the one device that Android.App.Host plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string PowerService = "power";
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";

        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();
        public PackageManager PackageManager { get; } = new PackageManager();
        public string PackageName => Host.PackageName;
        public Context ApplicationContext => Application.Context;

        /// <summary>The device's LocationManager, PowerManager, InputMethodManager or ConnectivityManager.</summary>
        public object GetSystemService(string name)
        {
            return Host.Services.TryGetValue(name, out var service) ? service : null;
        }

        /// <summary>Registers nothing; answers the sticky battery intent with Host.BatteryLevel.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (!filter.Actions.Contains(Intent.ActionBatteryChanged))
            {
                return null;
            }
            return new Intent(Intent.ActionBatteryChanged).Put(Android.OS.BatteryManager.ExtraLevel, Host.BatteryLevel).Put(Android.OS.BatteryManager.ExtraScale, 100);
        }

        public void StartActivity(Intent intent)
        {
            Host.StartActivity(intent);
        }

        /// <summary>One folder per Host.StorageDirs entry (with the type's subfolder), created on demand.</summary>
        public Java.IO.File[] GetExternalFilesDirs(string type)
        {
            return Host.StorageDirs.Select(d =>
            {
                string path = type == null ? d : Path.Combine(d, type);
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }).ToArray();
        }
    }

    public class ContextWrapper : Context
    {
        public Context BaseContext { get; internal set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        NoAnimation = 0x10000,
        ClearTask = 0x8000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionSendto = "android.intent.action.SENDTO";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>The activity class an explicit intent starts.</summary>
        internal Type Component { get; }
        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out var v) ? v as string : null;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        }

        internal Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();

        public IntentFilter(string action)
        {
            Actions.Add(action);
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>-1 positive, -2 negative, -3 neutral button.</summary>
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        /// <summary>The app's own package, read from its AndroidManifest.xml.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != Host.PackageName)
            {
                throw new InvalidOperationException("NameNotFoundException: " + packageName);
            }
            return new PackageInfo { PackageName = packageName, VersionName = Host.VersionName };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
        }

        /// <summary>A dimension of values/dimens.xml in pixels (density 1: dp, dip, sp and px are equal).</summary>
        public float GetDimension(int id)
        {
            return Host.Dimension(id);
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Host.AppDir, "Assets", fileName));
        }
    }
}
