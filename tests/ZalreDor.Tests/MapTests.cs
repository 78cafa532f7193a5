/*
 * Checks what the app loads at startup. An MXS package is written by the harness, and a QMS
 * package is built by hand: its header is written with BinaryWriter, encrypted with the plugin's
 * EncPass and zipped with its ZipPass. The last test saves a route as GPX and loads it back as an
 * entity. Each package also needs an .mxp plugin file, which names the data file, its folder, the
 * key and both passwords.
 */
using System.IO;
using System.Linq;
using Xunit;
using ZalreDor.Common;
using Color = System.Drawing.Color;

namespace ZalreDor.Tests
{
    public class MapTests
    {
        // A 2 km square near Leeds in British National Grid metres.
        const double L = 420000, B = 430000, R = 422000, T = 432000;

        [Fact]
        public void MxsPackageLoadsWithItsExtentAndZooms()
        {
            AppHost.Start(() => AppHost.WriteMxsPackage(AppHost.MapsFolder, "leeds", "P-LEEDS", L, B, R, T, AppHost.Png(8, 8, Color.Blue)));

            var map = Assert.IsType<MXSMap>(PUB.Maps.Single());
            Assert.Equal("P-LEEDS", map.Key);
            // The extent written into the package comes back unchanged. A new MXS map is visible
            // but not activated.
            Assert.Equal(new[] { L, B, R, T }, new[] { map.l, map.b, map.r, map.t });
            Assert.Equal(2, map.ZoomMin);
            Assert.Equal(8, map.ZoomMax);
            Assert.True(map.Visible);
            Assert.False(map.Activated);
        }

        [Fact]
        public void QmsPackageLoadsWithItsZooms()
        {
            AppHost.Start(() =>
            {
                string folder = Path.Combine(AppHost.MapsFolder, "quo");
                Directory.CreateDirectory(folder);
                AppHost.WriteMxp(Path.Combine(AppHost.MapsFolder, "quo.mxp"),
                    "<Plugin><FileName>quo.qm</FileName><FilePath>DEFAULT/quo/</FilePath><Key>P-QUO</Key><CoordId>5</CoordId>" +
                    "<Name><EN>Quo</EN></Name><ZipPass>zp</ZipPass><EncPass>ep</EncPass></Plugin>");
                var qm = new MemoryStream();
                using (var w = new BinaryWriter(qm))
                {
                    // BinaryWriter prefixes each string with its length. The loader must accept
                    // exactly this order of strings, floats, ints and eight doubles.
                    w.Write("QuoMapTools"); w.Write(1f);
                    w.Write("source"); w.Write("Quo"); w.Write("note"); w.Write(5);
                    w.Write(0); w.Write(6);
                    foreach (double v in new double[] { 0, 0, 1000, 1000, 0, 0, 1000, 1000 }) w.Write(v);
                    w.Write(256); w.Write(256); w.Write(4); w.Write(4); w.Write(0);
                    w.Write(3f); w.Write(10f);
                    w.Write(0); w.Write(0); w.Write(0);
                }
                // The data is encrypted first and zipped second, so the loader has to unzip before
                // it decrypts.
                File.WriteAllBytes(Path.Combine(folder, "quo.qm"), AppHost.Zip(Rijndael.Encrypt(qm.ToArray(), "ep"), "zp"));
            });

            var map = Assert.IsType<QMSMap>(PUB.Maps.Single());
            Assert.Equal("Quo", map.QuoMap.Name);
            Assert.Equal(2, map.ZoomMin);
            Assert.Equal(9, map.ZoomMax);
            // Unlike the MXS map, the QMS map loads hidden.
            Assert.False(map.Visible);
        }

        [Fact]
        public void SavedRouteIsLoadedBackAsAnEntity()
        {
            AppHost.Start();
            var route = new Route("Walk", "walk_1", new[] { new Point(-1.55, 53.80), new Point(-1.54, 53.81) }.ToList());
            GPX.SaveRoute(route, PUB.Settings.UserDataFolder);

            // Loading the folder again turns the saved file into an entity, keeping its name, file
            // name and the coordinates of each point.
            PUB.LoadEntities(PUB.Settings.UserDataFolder);

            var loaded = PUB.Entities.GetRoutes().Single();
            Assert.Equal("Walk", loaded.name);
            Assert.Equal("walk_1", loaded.filename);
            Assert.Equal(route.points.Select(p => p.lat), loaded.points.Select(p => p.lat));
            Assert.Equal(route.points.Select(p => p.lon), loaded.points.Select(p => p.lon));
        }
    }
}
