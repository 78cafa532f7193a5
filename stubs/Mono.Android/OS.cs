// Stand-in for Android.OS, Android.Locations and Android.Net of Mono.Android: the UI thread's looper and
// handlers, wake locks, the battery, GPS fixes and the network, all answered by Android.App.Host.
using System;
using Android.App;
using Java.Lang;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    /// <summary>Named by the app only.</summary>
    public static class Environment
    {
    }

    public class Looper : Java.Lang.Object
    {
        private Looper()
        {
        }

        /// <summary>The UI thread's message queue, run by Host.</summary>
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        /// <summary>
        /// This stub ignores the looper argument and hands every post to Host, whereas Android
        /// queues it on the given looper.
        /// </summary>
        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Host.Post(action, 0);
            return true;
        }

        public bool Post(IRunnable r)
        {
            return Post(r.Run);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Host.Post(action, delayMillis);
            return true;
        }

        public bool PostDelayed(IRunnable r, long delayMillis)
        {
            return PostDelayed(r.Run, delayMillis);
        }
    }

    public static class BatteryManager
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
    }

    public enum WakeLockFlags
    {
        ScreenDim = 6
    }

    /// <summary>Wake locks are recorded only.</summary>
    public class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            return new WakeLock();
        }

        public class WakeLock : Java.Lang.Object
        {
            internal WakeLock()
            {
            }

            public bool IsHeld { get; private set; }

            public void Acquire()
            {
                IsHeld = true;
            }

            /// <summary>
            /// Release clears IsHeld at once in this stub, unlike Android's reference-counted wake
            /// lock, which stays held until it is released as often as it was acquired.
            /// </summary>
            public void Release()
            {
                IsHeld = false;
            }
        }
    }
}

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService,
        TemporarilyUnavailable,
        Available
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Speed { get; set; }
        public float Accuracy { get; set; }

        /// <summary>Milliseconds since 1970 (UTC).</summary>
        public long Time { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    /// <summary>Fixes come from Host.SetLocation.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        internal LocationManager()
        {
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (Host.LocationListeners)
            {
                if (!Host.LocationListeners.Contains(listener))
                {
                    Host.LocationListeners.Add(listener);
                }
            }
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (Host.LocationListeners)
            {
                Host.LocationListeners.Remove(listener);
            }
        }

        public Location GetLastKnownLocation(string provider)
        {
            return Host.LastLocation;
        }

        /// <summary>
        /// Every provider reads as enabled here, whereas Android reports the device's setting for
        /// each provider.
        /// </summary>
        public bool IsProviderEnabled(string provider)
        {
            return true;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>Answers Host.NetworkOn.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        public NetworkInfo ActiveNetworkInfo => Host.NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo()
        {
        }

        /// <summary>
        /// Every NetworkInfo reports connected in this stub, while Android can return one that is
        /// not.
        /// </summary>
        public bool IsConnected => true;
    }
}
