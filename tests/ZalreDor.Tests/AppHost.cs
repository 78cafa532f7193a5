using System;
using System.IO;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;
using ICSharpCode.SharpZipLib.Zip;
using ZalreDor.Common;

namespace ZalreDor.Tests
{
    /// <summary>
    /// Starts the app on the Android host stand-in as the device does, each time in an empty
    /// home: the app's private files and its storage folder are wiped, the shared state reset.
    /// </summary>
    static class AppHost
    {
        static bool initialised;

        public static string Home { get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); } }

        public static string StorageFolder { get { return Host.StorageDirs[0]; } }

        public static string MapsFolder { get { return StorageFolder + "/Maps"; } }

        /// <summary>
        /// Clears everything the app keeps, then runs before (to prepare files or activation)
        /// and starts the launcher activity.
        /// </summary>
        public static Activity Start(Action before = null)
        {
            Reset();
            before?.Invoke();
            return Restart();
        }

        /// <summary>Starts the app again without clearing what it keeps.</summary>
        public static Activity Restart()
        {
            Host.Reset();
            return Host.StartMainLauncher();
        }

        /// <summary>
        /// Activates features ("TraceR", "Tracker", "VPRS", "SARMAN") and map keys as only a
        /// successful activation could, then lets the current screen rebuild its menu.
        /// </summary>
        public static void Activate(params string[] featuresOrKeys)
        {
            foreach (string name in featuresOrKeys)
            {
                if (name == "TraceR" || name == "Tracker" || name == "VPRS" || name == "SARMAN")
                    Activation.Features.Add(name);
                else
                    Activation.Keys.Add(name);
            }
            Host.Current?.InvalidateOptionsMenu();
            Host.RunUntilIdle();
        }

        /// <summary>A GPS fix, handled as the device handles it.</summary>
        public static void Gps(double lat, double lon)
        {
            Host.SetLocation(lat, lon);
            Host.RunUntilIdle();
        }

        public static View View(string spec)
        {
            return Host.FindView(spec) ?? throw new InvalidOperationException("no view " + spec);
        }

        /// <summary>Taps a view as the device does, then lets the app run until idle.</summary>
        public static void Tap(string spec)
        {
            Tap(View(spec));
        }

        public static void Tap(View view)
        {
            Host.Tap(view);
            Host.RunUntilIdle();
        }

        public static void Type(string spec, string text)
        {
            Host.Type(View(spec), text);
        }

        public static void Select(string spec, int position)
        {
            Host.Select(View(spec), position);
            Host.RunUntilIdle();
        }

        public static string Text(string spec)
        {
            return ((TextView)View(spec)).Text;
        }

        /// <summary>The map screen's pixel at (100, y) of a 200 x 200 shot, as the device's shot saves it.</summary>
        public static int ShotPixel(int y = 100)
        {
            string file = Path.Combine(Home, "shot.png");
            if (!Host.Shot(file, 200, 200))
                throw new InvalidOperationException("no map view to shoot");
            using (var shot = new System.Drawing.Bitmap(file))
                return shot.GetPixel(100, y).ToArgb();
        }

        public static void Reset()
        {
            if (!Home.Contains("zalredor-tests"))
                throw new InvalidOperationException("The tests need their own HOME (see test.runsettings), not " + Home);
            if (!initialised)
            {
                Host.Init(typeof(PUB).Assembly, AppDomain.CurrentDomain.BaseDirectory);
                initialised = true;
            }
            Host.Reset();
            Directory.CreateDirectory(Home);
            SARMANData.db?.Close();
            TrackerData.db?.Close();
            BeaconData.db?.Close();
            foreach (string dir in Directory.GetDirectories(Home))
                Directory.Delete(dir, true);
            foreach (string file in Directory.GetFiles(Home))
                File.Delete(file);
            SARMANData.DBpath = Path.Combine(Home, SARMANData.DBfilename);
            TrackerData.DBpath = Path.Combine(Home, TrackerData.DBfilename);
            BeaconData.DBpath = Path.Combine(Home, BeaconData.DBfilename);
            PUB.Settings = new Config();
            PUB.Maps = new MapCollection();
            PUB.Entities = new EntityCollection();
            PUB.TrackerEntities = new EntityCollection();
            Activation.Keys.Clear();
            Activation.Features.Clear();
        }

        /// <summary>
        /// Writes an MXS map package into the maps folder: the .mxp (a zip under the package key
        /// holding the Rijndael-encrypted plugin XML), the .mxm with one tile over the given
        /// extent, the .mxt with one sub-tile, and the tile file holding the PNG.
        /// </summary>
        public static void WriteMxsPackage(string mapsFolder, string name, string key, double l, double b, double r, double t, byte[] png)
        {
            string folder = Path.Combine(mapsFolder, name);
            Directory.CreateDirectory(folder);
            string xml = "<Plugin><FileName>" + name + ".mxm</FileName><FilePath>DEFAULT/" + name + "/</FilePath><Key>" + key +
                "</Key><CoordId>1</CoordId><SupprotedCoordinates><Id>0</Id></SupprotedCoordinates><Name><EN>" + name +
                "</EN></Name><ZoomRange><ZoomMin>3</ZoomMin><ZoomMax>9</ZoomMax></ZoomRange></Plugin>";
            WriteMxp(Path.Combine(mapsFolder, name + ".mxp"), xml);
            using (var w = new BinaryWriter(File.Create(Path.Combine(folder, name + ".mxm"))))
            {
                w.Write(Encoding.ASCII.GetBytes("tile0.bin".PadRight(128, '\0')));
                w.Write(l); w.Write(b); w.Write(r); w.Write(t);
                w.Write(0); w.Write(1);
            }
            using (var w = new BinaryWriter(File.Create(Path.Combine(folder, name + ".mxt"))))
            {
                w.Write(l); w.Write(b); w.Write(r); w.Write(t);
                w.Write(0); w.Write(png.Length);
            }
            File.WriteAllBytes(Path.Combine(folder, "tile0.bin"), png);
        }

        public static void WriteMxp(string file, string pluginXml)
        {
            File.WriteAllBytes(file, Zip(Rijndael.Encrypt(Encoding.UTF8.GetBytes(pluginXml), ""), "YOUR_MAP_PACKAGE_KEY"));
        }

        public static byte[] Zip(byte[] data, string password)
        {
            var output = new MemoryStream();
            using (var zip = new ZipOutputStream(output))
            {
                zip.Password = password;
                zip.PutNextEntry(new ZipEntry("data"));
                zip.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }

        /// <summary>A solid PNG of the given size and colour.</summary>
        public static byte[] Png(int width, int height, System.Drawing.Color colour)
        {
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                g.Clear(colour);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
