/*
 * Opens a packed map in three steps. OpenQuoMap reads the compressed, encrypted .qm file into
 * QuoMap and sets the zoom limits on MxpData. OpenQuoTilesInfoFile reads the optional tile list
 * into MapTiles. The constructor then picks a source for the pointer table and computes map units
 * per pixel. Each step relies on the one before, so their order matters. A listed tile is kept
 * only when its file exists and Activation.IsActivated returns true for it. Delete removes the
 * tile, map and pointer files and then takes the map out of its MapCollection.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace ZalreDor.Common
{
    public class QMSMap : Map
    {

        /// <summary>
        /// QuoMap is a field, not a property, so the member assignments in OpenQuoMap change it in
        /// place; through a property they would not compile.
        /// </summary>
        public sQuoMap QuoMap;
        /// <summary>
        /// X1 to Y2 are read in order, and those from the first missing or unparsable one onward
        /// stay 0.
        /// </summary>
        private struct sMapTileInfo
        {
            public string File;
            public string Name;
            public double Xc;
            public double Yc;
            public double X1;
            public double Y1;
            public double X2;
            public double Y2;
            public string Key;
            public bool Activated;
        }
        /// <summary>
        /// Tiles stays null when no tile list file exists, which Delete checks for.
        /// </summary>
        private struct sMapTiles
        {
            public string Name;
            public string Copyright;
            public int CrdSysId;
            public double TileSizeX;
            public double TileSizeY;
            public List<sMapTileInfo> Tiles;
        }
        public struct sTileQMS
        {
            public long FS;
            public long FL;
            public string QMS;
        }
        private sMapTiles MapTiles;
        public struct sTileInfo
        {
            public int Xpix;
            public int Ypix;
            public int ColsX;
            public int RowsY;
        }
        public struct sQuoMap
        {
            public String MapSource;
            public String Name;
            public String Note;
            public int CrdSysId;
            public int[] OtherCrdSysId;
            public Rectangle MapRect;
            public Rectangle NavRect;
            public sTileInfo Tile;
            public int TransColor;
            public float ZoomMin;
            public float ZoomMax;
            public byte[] Pointers;
            public int PtLen;
            public byte[] Header;
        }
        /// <summary>
        /// The decrypted .qm stream must start with exactly these two values.
        /// </summary>
        private String QmTitle = "QuoMapTools";
        private float QmBuild = 1F;
        /// <summary>
        /// Null when there is neither an embedded table nor a .qmp file.
        /// </summary>
        public Stream msPointers;

        public double mEpX;
        public double mEpY;

        /// <summary>
        /// All four are 0 here and are added to each corner coordinate that OpenQuoMap reads.
        /// </summary>
        private double MapCorrX = 0;
        private double MapCorrY = 0;
        private double NavCorrX = 0;
        private double NavCorrY = 0;


        public QMSMap(MxpData mxpData)
            : base(mxpData)
        {
            try
            {
                // A failed Rijndael.Decrypt returns null and the MemoryStream built from it
                // throws, so that failure also ends up as the InnerException below.
                OpenQuoMap(mxpData.MxmFile, mxpData.ZipPass, mxpData.EncPass);
            }
            catch (Exception e)
            {
                throw new Exception("Could not open QuoMap.", e);
            }

            // Returns true when the tile list file is absent, so only a present but unreadable one
            // stops construction.
            if (!OpenQuoTilesInfoFile(mxpData.MxtFile))
            
            {
                throw new Exception("Could open Quo Tiles File.");
            }


            try
            {
                // An embedded table of more than one byte is used directly; otherwise the .qmp
                // file beside the .qm file is opened, e.g. /maps/Area.qm gives /maps/Area.qmp.
                if (QuoMap.Pointers.Length > 1)
                {

                    msPointers = new MemoryStream(QuoMap.Pointers);

                }
                else
                {
                    string ptrFile = mxpData.MxmFile.Replace(".qm", ".qmp");

                    if (File.Exists(ptrFile))
                    {
                        msPointers = File.OpenRead(ptrFile);
                    }
                }
                // Map width over the full image width in pixels: 2000 units over 4 columns of 256
                // pixels gives 2000 / 1024 ≈ 1.95. The division is done in double, so zero columns
                // give infinity or NaN, not an exception.
                mEpX =
                    (QuoMap.MapRect.r - QuoMap.MapRect.l)
                    / (double)(QuoMap.Tile.Xpix * QuoMap.Tile.ColsX);
                mEpY =
                    (QuoMap.MapRect.t - QuoMap.MapRect.b)
                    / (double)(QuoMap.Tile.Ypix * QuoMap.Tile.RowsY);
            }
            catch (Exception)
            {
                throw;
            }

        }
        private void OpenQuoMap(String qmFile, String zipPass, String encPass)
        {

            byte[] bmap;


            bmap = File.ReadAllBytes(qmFile);
            // Decompression comes first and decryption second; if they were swapped, the cipher
            // would be fed compressed bytes.
            bmap = Chilkat.Decompress(bmap, zipPass);
            bmap = Rijndael.Decrypt(bmap, encPass);

            using (var ms = new MemoryStream(bmap))
            {
                using (BinaryReader br = new BinaryReader((ms)))
                {
                    if (br.ReadString() != QmTitle)
                    { throw new Exception("Invalid .qm file. Wrong title."); }
                    if (br.ReadSingle() != QmBuild)
                    { throw new Exception("Invalid .qm file. Wrong build."); }


                    QuoMap.MapSource = br.ReadString();
                    QuoMap.Name = br.ReadString();
                    QuoMap.Note = br.ReadString();
                    QuoMap.CrdSysId = br.ReadInt32();

                    // The stored count is one less than the number of entries: 2 reads 3 ids, and
                    // 0 still reads one.
                    int otherCrdSarraySize = br.ReadInt32() + 1;
                    QuoMap.OtherCrdSysId = new int[otherCrdSarraySize];
                    for (int i = 0; i < otherCrdSarraySize; i++)
                    { QuoMap.OtherCrdSysId[i] = br.ReadInt32(); }

                    // Corners come as left, bottom, right, top and become centre and size: l1 =
                    // 100 and l2 = 300 give centre X 200 and width 200.
                    double l1 = br.ReadDouble() + MapCorrX;
                    double b1 = br.ReadDouble() + MapCorrY;
                    double l2 = br.ReadDouble() + MapCorrX;
                    double t2 = br.ReadDouble() + MapCorrY;
                    QuoMap.MapRect = new Rectangle((l2 + l1) / 2.0, (t2 + b1) / 2.0, l2 - l1, t2 - b1);

                    l1 = br.ReadDouble() + NavCorrX;
                    b1 = br.ReadDouble() + NavCorrY;
                    l2 = br.ReadDouble() + NavCorrX;
                    t2 = br.ReadDouble() + NavCorrY;
                    QuoMap.NavRect = new Rectangle((l2 + l1) / 2.0, (t2 + b1) / 2.0, l2 - l1, t2 - b1);

                    QuoMap.Tile.Xpix = br.ReadInt32();
                    QuoMap.Tile.Ypix = br.ReadInt32();
                    QuoMap.Tile.ColsX = br.ReadInt32();
                    QuoMap.Tile.RowsY = br.ReadInt32();
                    QuoMap.TransColor = br.ReadInt32();
                    QuoMap.ZoomMin = br.ReadSingle();
                    // MxpData gets limits one below the file's: a stored 3 becomes 2.
                    this.MxpData.ZoomMin = (double)QuoMap.ZoomMin - 1D;
                    QuoMap.ZoomMax = br.ReadSingle();
                    this.MxpData.ZoomMax = (double)QuoMap.ZoomMax - 1D;

                    // ReadBytes returns fewer bytes rather than throwing if the stream ends early,
                    // while the other Read calls throw EndOfStreamException.
                    int ptLength = br.ReadInt32();
                    QuoMap.Pointers = br.ReadBytes(ptLength);
                    QuoMap.PtLen = br.ReadInt32();

                    int headLength = br.ReadInt32();
                    QuoMap.Header = br.ReadBytes(headLength);


                }
            }


        }

        private bool OpenQuoTilesInfoFile(string qmtFile)
        {
            if (!File.Exists(qmtFile))
            { return true; }

            byte[] bmap = File.ReadAllBytes(qmtFile);
            // This file is only decompressed, with a password set in code, and is not decrypted.
            bmap = Chilkat.Decompress(bmap, "<ZIP_PASSWORD>");
            using (var ms = new MemoryStream(bmap))
            {
                XPathDocument doc = null;
                XPathNavigator nav = null;
                XPathNodeIterator itr = default(XPathNodeIterator);
                XPathNodeIterator itr2 = null;
                try
                {
                    var settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Parse;
                    settings.XmlResolver = null;
                    doc = new XPathDocument(XmlReader.Create(ms, settings));
                    nav = doc.CreateNavigator();
                }
                catch (Exception) { return false; }
                try
                {
                    itr = nav.Select("/App/Info");
                    itr.MoveNext();
                    MapTiles.Name = itr.Current.GetAttribute("Name", "");
                    MapTiles.Copyright = itr.Current.GetAttribute("Copyright", "");
                    // GetAttribute returns an empty string for a missing attribute, which
                    // Convert.ToInt32 rejects, so a missing CrdSysId makes the method return
                    // false.
                    MapTiles.CrdSysId = Convert.ToInt32(itr.Current.GetAttribute("CrdSysId", ""));
                    try
                    {
                        // Tile sizes are optional: a failure is ignored, and if it happens on
                        // TileSizeX, TileSizeY is not read either.
                        MapTiles.TileSizeX = Convert.ToDouble(itr.Current.GetAttribute("TileSizeX", ""), System.Globalization.CultureInfo.InvariantCulture);
                        MapTiles.TileSizeY = Convert.ToDouble(itr.Current.GetAttribute("TileSizeY", ""), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch { }

                }
                catch { return false; }

                string qmsFile = "";
                MapTiles.Tiles = new List<sMapTileInfo>();

                try
                {
                    itr = nav.Select("/App/MapTile");
                    for (int i = 0; i < itr.Count; i++)
                    {
                        // Each tile is selected again by its 1-based position, so i = 0 selects
                        // /App/MapTile[1].
                        itr2 = nav.Select("/App/MapTile[" + (i + 1).ToString() + "]");
                        if (itr2.Count > 0)
                        {
                            itr2.MoveNext();
                            // MapFolder and Key are joined with no separator added, so MapFolder
                            // must already end with one.
                            qmsFile = this.MxpData.MapFolder + itr2.Current.GetAttribute("Key", "");
                            if (File.Exists(qmsFile))
                            {
                                sMapTileInfo mapTilesInfo = new sMapTileInfo();
                                mapTilesInfo.File = qmsFile;
                                mapTilesInfo.Name = itr2.Current.GetAttribute("Name", "");
                                mapTilesInfo.Key = itr2.Current.GetAttribute("Key", "");

                                // Xc and Yc have no inner catch: a bad value makes the outer catch
                                // return false, with earlier tiles already added.
                                mapTilesInfo.Xc = Convert.ToDouble(itr2.Current.GetAttribute("Xc", ""), System.Globalization.CultureInfo.InvariantCulture);
                                mapTilesInfo.Yc = Convert.ToDouble(itr2.Current.GetAttribute("Yc", ""), System.Globalization.CultureInfo.InvariantCulture);
                                try
                                {
                                    mapTilesInfo.X1 = Convert.ToDouble(itr2.Current.GetAttribute("X1", ""), System.Globalization.CultureInfo.InvariantCulture);
                                    mapTilesInfo.Y1 = Convert.ToDouble(itr2.Current.GetAttribute("Y1", ""), System.Globalization.CultureInfo.InvariantCulture);
                                    mapTilesInfo.X2 = Convert.ToDouble(itr2.Current.GetAttribute("X2", ""), System.Globalization.CultureInfo.InvariantCulture);
                                    mapTilesInfo.Y2 = Convert.ToDouble(itr2.Current.GetAttribute("Y2", ""), System.Globalization.CultureInfo.InvariantCulture);

                                }
                                catch { }

                                // The activation key is this map's Key, a slash and the tile Key,
                                // e.g. M and T.qms give M/T.qms.
                                mapTilesInfo.Activated = Activation.IsActivated(Key + "/" + mapTilesInfo.Key);

                                if (mapTilesInfo.Activated)
                                { MapTiles.Tiles.Add(mapTilesInfo); }
                            }
                        }
                    }

                    ms.Close();
                    ms.Dispose();
                    return true;

                }
                catch (Exception)
                { return false; }
            }
        }



        public override void Delete(MapCollection mc)
        {
            Action<string> deleteFile = (filePath) =>
            {
                if (File.Exists(filePath))
                {
                    try { File.Delete(filePath); } catch { }
                }
            }; List<string> list = new List<string>();

            // Listed tiles are deleted by path; with no list, or an empty one, tiles are found by
            // name pattern instead. Every deletion error is ignored.
            if (MapTiles.Tiles != null && MapTiles.Tiles.Count != 0)
            {
                foreach (sMapTileInfo t in MapTiles.Tiles)
                {
                    deleteFile(t.File);
                    list.Add(Path.GetFileName(t.File));
                }
                MapTiles.Tiles.Clear();
            }
            else { foreach (string o in SearchForTiles()) { try { File.Delete(o); list.Add(Path.GetFileName(o)); } catch { } } }
            deleteFile(this.MxpData.MxpFile); list.Add(Path.GetFileName(this.MxpData.MxpFile));
            deleteFile(this.MxpData.MxmFile); list.Add(Path.GetFileName(this.MxpData.MxmFile));
            deleteFile(this.MxpData.MxtFile); list.Add(Path.GetFileName(this.MxpData.MxtFile));
            String s = this.MxpData.MxmFile.Replace(".qm", ".qmp");
            // Disposed before the .qmp file is deleted, since msPointers may be a stream opened on
            // that file.
            msPointers?.Dispose();
            deleteFile(s); list.Add(Path.GetFileName(s));
            mc.Remove(this);
        }


        /// <summary>
        /// Lazily yields files named after the .qm file, e.g. /maps/Area.qm matches
        /// /maps/Area_*.qms; the folder is listed when enumeration starts.
        /// </summary>
        private IEnumerable<string> SearchForTiles()
        {
            var tilez = Directory.GetFiles(Path.GetDirectoryName(this.MxpData.MxmFile), Path.GetFileNameWithoutExtension(this.MxpData.MxmFile) + "_*.qms");

            foreach (var tile in tilez)
                if (File.Exists(tile))
                    yield return tile;
        }
    }
}
