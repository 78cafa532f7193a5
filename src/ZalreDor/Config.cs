using System;
using System.IO;
using System.Xml.Serialization;

namespace ZalreDor
{
    /// <summary>
    /// The app's settings (PUB.Settings), saved as XML by PUB.SaveConfig. Strings are never null:
    /// each starts empty and an element missing from the file keeps its default.
    /// </summary>
    public class Config
    {
        public enum BeaconModeOptions { Location, Interval }

        public string SARMANToken = "";
        /// <summary>"SARMAN" or "VPRS".</summary>
        public string IncidentType = "SARMAN";
        public string BeaconDeviceID = "";
        public string BeaconPin = "";
        public BeaconModeOptions BeaconMode = BeaconModeOptions.Interval;
        /// <summary>Minutes between TraceR reports in Interval mode.</summary>
        public int BeaconInterval = 5;
        public string BeaconOkMsg = "";
        /// <summary>0 to 3 UK grid formats, 4 WGS84, 5 to 8 Irish grid formats.</summary>
        public int CoordSysId = 1;
        /// <summary>0 UK, 1 IRE.</summary>
        public int MapProfile = 0;
        public string Folder = "";
        public string UserDataFolder = "";
        public string TrackerUsername = "";
        public string TrackerPassword = "";
        /// <summary>Hours of device history to show.</summary>
        public int TrackerHistory = 24;
        /// <summary>Minutes between tracker fetches.</summary>
        public int TrackerTimerInterval = 5;
        /// <summary>0 timed, 1 on save, 2 manual.</summary>
        public int VPRSSyncType = 2;
        /// <summary>Position in vprs_minutes_array.</summary>
        public int VPRSSyncMinutes = 5;
        public string VPRSUser = "";
        public bool ShowEnhancedLabels = false;
        public bool LockWhenRecording = false;
        /// <summary>
        /// When set (e.g. "http://127.0.0.1:8080"), every web request goes to this scheme and host
        /// instead of the one the code names; empty leaves the code's own addresses.
        /// </summary>
        public string ServerAddress = "";

        public static Config Load(string file)
        {
            if (!File.Exists(file))
                return new Config();
            using (var stream = File.OpenRead(file))
                return (Config)new XmlSerializer(typeof(Config)).Deserialize(stream);
        }

        public void Save(string file)
        {
            using (var stream = File.Create(file))
                new XmlSerializer(typeof(Config)).Serialize(stream, this);
        }
    }
}
