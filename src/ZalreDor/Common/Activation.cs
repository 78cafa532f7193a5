using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ZalreDor.Common
{
    /// <summary>
    /// The licence: which map keys and features are activated. Its state comes only from the
    /// activation file that a successful activation through the licence server writes (the
    /// server's answer, Rijndael-encrypted under this device's id: an Activation element with
    /// Email, Password and DeviceName attributes and Key and Feature children). Nothing is
    /// activated without it.
    /// </summary>
    public static class Activation
    {
        public static string ActEmail = "";
        public static string ActPassword = "";
        public static string ActDeviceName = "";

        internal static readonly HashSet<string> Keys = new HashSet<string>();
        internal static readonly HashSet<string> Features = new HashSet<string>();

        static string Folder { get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); } }
        public static string ActivationFile { get { return Path.Combine(Folder, "activation.dat"); } }

        /// <summary>
        /// This installation's id, made once and kept in the personal folder.
        /// </summary>
        public static string GetDeviceID()
        {
            string file = Path.Combine(Folder, "device.id");
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(file).Trim();
        }

        public static bool IsActivated(string key) { return Keys.Contains(key); }
        public static bool IsBeaconUser() { return Features.Contains("TraceR"); }
        public static bool IsTrackerUser() { return Features.Contains("Tracker"); }
        public static bool IsVPRSUser() { return Features.Contains("VPRS"); }
        public static bool IsSARMANUser() { return Features.Contains("SARMAN"); }

        /// <summary>
        /// Reads the activation file; a missing or unreadable file leaves nothing activated.
        /// </summary>
        internal static void Load()
        {
            Keys.Clear();
            Features.Clear();
            ActEmail = ActPassword = ActDeviceName = "";
            try
            {
                if (!File.Exists(ActivationFile))
                    return;
                byte[] data = Rijndael.Decrypt(File.ReadAllBytes(ActivationFile), GetDeviceID());
                var doc = new XmlDocument();
                doc.Load(new MemoryStream(data));
                XmlElement root = doc.DocumentElement;
                foreach (XmlNode node in root.SelectNodes("Key"))
                    Keys.Add(node.InnerText);
                foreach (XmlNode node in root.SelectNodes("Feature"))
                    Features.Add(node.InnerText);
                ActEmail = root.GetAttribute("Email");
                ActPassword = root.GetAttribute("Password");
                ActDeviceName = root.GetAttribute("DeviceName");
            }
            catch (Exception ex)
            {
                Keys.Clear();
                Features.Clear();
                Log.Write("Could not read the activation file.", ex);
            }
        }
    }
}
