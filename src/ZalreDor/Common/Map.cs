using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace ZalreDor.Common
{
    /// <summary>
    /// A map package loaded from its .mxp file; its extent is set by the map type.
    /// </summary>
    public class Map : Rectangle
    {
        public MxpData MxpData;
        public bool Visible = true;

        public Map(MxpData mxpData)
            : base(0, 0, 0, 0)
        {
            MxpData = mxpData;
        }

        public string Key { get { return MxpData.Key; } }
        public string Name { get { return MxpData.Name; } }
        public string MxmFile { get { return MxpData.MxmFile; } }
        public string MxtFile { get { return MxpData.MxtFile; } }
        public string MapFolder { get { return MxpData.MapFolder; } }

        public double ZoomMin
        {
            get { return MxpData.ZoomMin; }
            set { MxpData.ZoomMin = value; }
        }

        public double ZoomMax
        {
            get { return MxpData.ZoomMax; }
            set { MxpData.ZoomMax = value; }
        }

        public bool Activated { get { return Activation.IsActivated(Key); } }

        /// <summary>
        /// Coordinate system ids 0 to 4 belong to the UK profile and 4 to 8 to the Irish one, as
        /// CoordSysId numbers them; a map belongs to a profile when its own or a supported id does.
        /// </summary>
        public bool IsMapInCurrentMapProfile()
        {
            return new[] { MxpData.CoordId }.Concat(MxpData.SupportedCoordIds)
                .Any(id => PUB.Settings.MapProfile == 0 ? id >= 0 && id <= 4 : id >= 4 && id <= 8);
        }

        public void Delete()
        {
            Delete(PUB.Maps);
        }

        /// <summary>
        /// Deletes the package's files (for an MXS map its tile files too) and drops the map from
        /// the collection. Files that can't be deleted are left.
        /// </summary>
        public virtual void Delete(MapCollection mc)
        {
            var files = new List<string> { MxpData.MxpFile, MxmFile, MxtFile };
            var mxs = this as MXSMap;
            if (mxs != null)
                files.AddRange(mxs.GetTiles().Select(t => MapFolder + "/" + t.name).Distinct());
            foreach (string file in files)
            {
                try { File.Delete(file); } catch { }
            }
            mc.Remove(this);
        }
    }

    public class MapCollection : List<Map>
    {
        /// <summary>
        /// Loads every .mxp package under MxpData.MapsFolder: MXS maps for .mxm files and QMS maps
        /// for .qm files, with the custom zoom ranges of the CustomZooms.xml asset applied. A
        /// package that fails to load is logged and left out.
        /// </summary>
        public void Load(Context context)
        {
            Clear();
            if (!Directory.Exists(MxpData.MapsFolder))
                return;
            var zooms = new CustomZoomCollection(context);
            foreach (string file in Directory.GetFiles(MxpData.MapsFolder, "*.mxp", SearchOption.AllDirectories))
            {
                try
                {
                    MxpData data = MxpData.Load(file);
                    if (data == null)
                        throw new Exception("Unreadable map package.");
                    Map map = data.FileName.EndsWith(".qm") ? (Map)new QMSMap(data) : new MXSMap(data);
                    zooms.ApplyCustomZoom(map);
                    Add(map);
                }
                catch (Exception ex)
                {
                    Log.Write("Could not load map " + file, ex);
                }
            }
        }
    }
}
