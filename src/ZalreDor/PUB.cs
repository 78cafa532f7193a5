using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Android.Content;
using Android.Net;
using Android.Widget;
using ZalreDor.Common;

namespace ZalreDor
{
    /// <summary>
    /// The app's shared state and the helpers its screens and services share.
    /// </summary>
    public static class PUB
    {
        public static Config Settings = new Config();

        public static LocatorService locator;
        public static BeaconService beacon;
        public static VPRSService vprs;
        public static TrackerService tracker;

        public static MapCollection Maps = new MapCollection();
        public static EntityCollection Entities = new EntityCollection();
        public static EntityCollection TrackerEntities = new EntityCollection();

        public static MapView MapView;
        public static TextView BeaconStatus;
        public static TextView TrackerStatus;
        public static Context BaseContext;

        /// <summary>The user data folder under the storage folder, used when the setting is empty.</summary>
        public static string UserDataFolder = "";

        public static string ConfigFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "config.xml"); }
        }

        public static void LoadConfig()
        {
            try
            {
                Settings = Config.Load(ConfigFile);
            }
            catch (Exception ex)
            {
                LogError("Could not read the settings; the defaults are used.", ex);
                Settings = new Config();
            }
        }

        public static void SaveConfig()
        {
            try
            {
                Settings.Save(ConfigFile);
            }
            catch (Exception ex)
            {
                LogError("Could not save the settings.", ex);
            }
        }

        /// <summary>
        /// The url with its scheme and host replaced by the ServerAddress setting, when it is set.
        /// </summary>
        public static string Redirect(string url)
        {
            if (Settings.ServerAddress.Length == 0)
                return url;
            return Settings.ServerAddress.TrimEnd('/') + new System.Uri(url).PathAndQuery;
        }

        /// <summary>
        /// The exchange service's proxy, pointed at the ServerAddress setting when it is set.
        /// </summary>
        public static exchange.WelvoRioExchangeService ExchangeService()
        {
            var service = new exchange.WelvoRioExchangeService();
            service.Url = Redirect(service.Url);
            return service;
        }

        public static void LogError(string message, Exception ex)
        {
            Log.Write(message, ex);
        }

        /// <summary>
        /// PUB.Entities becomes the routes and waypoints of the .gpx files in the folder and the
        /// points of interest of sarman.db. Grid positions depend on the map profile, so a profile
        /// change reloads them.
        /// </summary>
        public static void LoadEntities(string folder)
        {
            var entities = new EntityCollection();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.gpx"))
                {
                    try
                    {
                        entities.AddRange(ReadGpx(file));
                    }
                    catch (Exception ex)
                    {
                        LogError("Could not read " + file, ex);
                    }
                }
            }
            entities.AddRange(SARMANData.LoadPOIsFromDatabase());
            Entities = entities;
        }

        static IEnumerable<Entity> ReadGpx(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("g", doc.DocumentElement.NamespaceURI);
            Func<XmlNode, Point> point = node =>
            {
                var p = new Point(
                    double.Parse(node.Attributes["lon"].Value, CultureInfo.InvariantCulture),
                    double.Parse(node.Attributes["lat"].Value, CultureInfo.InvariantCulture));
                XmlNode time = node.SelectSingleNode("g:time", ns);
                if (time != null)
                    p.time = DateTime.Parse(time.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                XmlNode name = node.SelectSingleNode("g:name", ns);
                if (name != null)
                    p.name = name.InnerText;
                return p;
            };
            foreach (XmlNode trk in doc.SelectNodes("/g:gpx/g:trk", ns))
            {
                var points = new List<Point>();
                foreach (XmlNode pt in trk.SelectNodes("g:trkseg/g:trkpt", ns))
                    points.Add(point(pt));
                XmlNode name = trk.SelectSingleNode("g:name", ns);
                var route = new Route(name != null ? name.InnerText : Path.GetFileNameWithoutExtension(file), Path.GetFileNameWithoutExtension(file), points);
                // Drawing draws a route only with a line width and colour: the recorded track's blue.
                route.AttachData(Entity.DataNames.linewidth, 3f);
                route.AttachData(Entity.DataNames.linecolor, new Common.Color(0, 0, 255, 100));
                yield return route;
            }
            foreach (XmlNode wpt in doc.SelectNodes("/g:gpx/g:wpt", ns))
                yield return point(wpt);
        }

        /// <summary>
        /// Reloads the entities and the tracker devices, whose grid positions follow the profile.
        /// </summary>
        public static void ReloadEntities()
        {
            LoadEntities(Settings.UserDataFolder);
            LoadTrackerEntitiesFromDB();
        }

        public static void LoadTrackerEntitiesFromDB()
        {
            TrackerEntities = new EntityCollection();
            TrackerEntities.AddRange(TrackerData.ReadEntitiesFromDB());
        }

        public static SARMANData GetSARMANData()
        {
            return new SARMANData(Entities);
        }

        public static TrackerData GetTrackerData()
        {
            return new TrackerData(TrackerEntities);
        }

        public static void SetMapVisibleStatesForCurrentMapProfile()
        {
            foreach (Map map in Maps)
                map.Visible = map.IsMapInCurrentMapProfile();
        }

        public static bool CheckForInternetConnection()
        {
            var manager = (ConnectivityManager)BaseContext.GetSystemService(Context.ConnectivityService);
            NetworkInfo info = manager.ActiveNetworkInfo;
            return info != null && info.IsConnected;
        }

        /// <summary>
        /// The tracker is for users whose activation includes it.
        /// </summary>
        public static bool AuthenticatedUser()
        {
            return Activation.IsTrackerUser();
        }

        /// <summary>
        /// Tells the exchange service whether files wait to be synchronised to this device.
        /// </summary>
        public static bool SetFileSyncFlag(bool value)
        {
            try
            {
                string error = "";
                if (!ExchangeService().SetSyncFilesFlag(Activation.ActEmail, Activation.ActPassword, Activation.GetDeviceID(), value, ref error))
                    throw new Exception(error);
                return true;
            }
            catch (Exception ex)
            {
                LogError("Could not set the file sync flag.", ex);
                return false;
            }
        }

        /// <summary>
        /// The time between two moments in days, hours, minutes and seconds, e.g. "1d 2h 5m 3s";
        /// parts that are zero are left out, and no difference reads "0m".
        /// </summary>
        public static string DHMSshow(DateTime from, DateTime to)
        {
            TimeSpan span = (from - to).Duration();
            var parts = new List<string>();
            if (span.Days > 0) parts.Add(span.Days + "d");
            if (span.Hours > 0) parts.Add(span.Hours + "h");
            if (span.Minutes > 0) parts.Add(span.Minutes + "m");
            if (span.Seconds > 0) parts.Add(span.Seconds + "s");
            return parts.Count == 0 ? "0m" : string.Join(" ", parts);
        }
    }
}
