using System;
using System.Timers;
using Android.OS;
using ZalreDor.Common;

namespace ZalreDor
{
    /// <summary>
    /// Fetches the tracked devices and their history; while tracking, the fetch timer ticks
    /// every second and fetches again each time TrackerTimerInterval minutes have counted down.
    /// </summary>
    public class TrackerService
    {
        public bool IsTracking = false;
        public Timer TrackerFetchDataTimer;
        public int TimerSeconds;
        private int TimerInterval = 1000;

        public int TimerSecondsDefault
        {
            get { return PUB.Settings.TrackerTimerInterval * 60; }
        }

        public TrackerService()
        {
            TrackerFetchDataTimer = new Timer();
            TrackerFetchDataTimer.Interval = TimerInterval;
            TrackerFetchDataTimer.Elapsed += TrackerFetchDataTimer_Elapsed;
            TimerSeconds = TimerSecondsDefault;
        }

        private void TrackerFetchDataTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (TimerSeconds > 0)
            {
                TimerSeconds--;
            }
            if (TimerSeconds <= 0)
            {
                TimerSeconds = TimerSecondsDefault;
                new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(GetTrackingData));
            }
        }

        /// <summary>
        /// Replaces PUB.TrackerEntities with the devices and history the tracking service holds
        /// (TrackerData also stores them in tracker.db).
        /// </summary>
        public void GetTrackingData()
        {
            var found = new EntityCollection();
            found.AddRange(TrackerData.GetDeviceAndHistoryFromWeb());
            PUB.TrackerEntities = found;
            if (PUB.MapView != null)
            {
                PUB.MapView.PostInvalidate();
            }
        }
    }
}
