using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using ZalreDor.exchange;
using Exception = System.Exception;

namespace ZalreDor.Common
{
    /// <summary>
    /// Defines map Data, a map file's location
    /// and ability to load mxp files
    /// </summary>
    public class MxpData
    {
        /// <summary>
        /// Folder that maps are loaded from.
        /// </summary>
        public static string MapsFolder;

        /// <summary>
        /// File name of map.
        /// </summary>
        public string FileName;

        /// <summary>
        /// path of the map file
        /// </summary>
        public string FilePath;

        /// <summary>
        /// Map folder
        /// </summary>
        public string MapFolder;

        /// <summary>
        /// mxp file
        /// </summary>
        public string MxpFile;

        /// <summary>
        /// mxm file
        /// </summary>
        public string MxmFile;

        /// <summary>
        /// mxt file
        /// </summary>
        public string MxtFile;

        /// <summary>
        /// key of the map file, used for encryption
        /// </summary>
        public string Key;

        /// <summary>
        /// name of the companion dll, if any.
        /// </summary>
        public string DllName;

        /// <summary>
        /// Coordinate system id of the map.
        /// </summary>
        public int CoordId;

        /// <summary>
        /// Coordinate system ids supported by the map.
        /// </summary>
        public List<int> SupportedCoordIds = new List<int>();

        /// <summary>
        /// Name of the map, used when listing the map in user interfaces.
        /// </summary>
        public string Name;

        /// <summary>
        /// Descritpion of the map, used when listing the map in user interfaces.
        /// </summary>
        public string Info;

        /// <summary>
        /// min zoom of the map, the minimum z level this map handles.
        /// </summary>
        public double ZoomMin;

        /// <summary>
        /// max zoom of the map, the maximum z level this map handles.
        /// </summary>
        public double ZoomMax;

        /// <summary>
        /// Zip password for the map file.
        /// </summary>
        public string ZipPass;

        /// <summary>
        /// Encryption password for the map file.
        /// </summary>
        public string EncPass;

        /// <summary>
        /// Constructor for map data, sets all class fields using the given parameters
        /// </summary>
        /// <param name="mxpFile">Path of the .mxp file</param>
        public MxpData(string mxpFile, string fileName, string filePath, string key, string dllName, int coordId, List<int> supportedCoordIds, string name, string info, double zoomMin, double zoomMax, string zipPass, string encPass)
        {
            if (MxpData.MapsFolder == null)
                throw new Exception("Static member MapsFolder must be set before creating an instance of MxpData.");

            this.FileName = fileName;
            this.FilePath = filePath;
            this.MxpFile = mxpFile;
            this.MapFolder = this.FilePath.Replace("DEFAULT", MapsFolder);
            this.MxmFile = this.MapFolder + this.FileName;
            this.MxtFile = this.MxmFile.Replace(".mxm", ".mxt").Replace(".qm", ".qmt");
            this.Key = key;
            this.DllName = dllName;
            this.CoordId = coordId;
            this.SupportedCoordIds = supportedCoordIds;
            this.Name = name;
            this.Info = info;
            this.ZoomMin = zoomMin;
            this.ZoomMax = zoomMax;
            this.ZipPass = zipPass;
            this.EncPass = encPass;
        }

        /// <summary>
        /// Static method to load a map from the filepath of its .mxp file
        /// </summary>
        /// <param name="mxpFile">map .mxp file to load.</param>
        public static MxpData Load(string mxpFile)
        {
            try
            {
                byte[] data = File.ReadAllBytes(mxpFile);
                data = Chilkat.Decompress(data, "YOUR_MAP_PACKAGE_KEY");
                data = Rijndael.Decrypt(data, "");

                XmlDocument doc = new XmlDocument();
                doc.Load(new MemoryStream(data));

                string fileName = "";
                string filePath = "";
                string encPassword = "";
                string zipPassword = "";
                string key = "";
                string dllName = "";
                int coordId = 0;
                List<int> suportedCoordIds = new List<int>();

                string name = "";
                string info = "";
                double zoomMin = 0, zoomMax = 0;

                XmlNode plugin = doc.GetElementsByTagName("Plugin")[0];
                foreach (System.Xml.XmlNode node in plugin.ChildNodes)
                {
                    string nodeName = node.Name;
                    switch (nodeName)
                    {
                        case "FileName":
                            fileName = node.InnerText.Replace("\\", "/");
                            break;
                        case "FilePath":
                            filePath = (node.InnerText).Replace("\\", "/");
                            break;
                        case "ZipPass":
                            zipPassword = node.InnerText;
                            break;
                        case "EncPass":
                            encPassword = node.InnerText;
                            break;
                        case "Key":
                            key = node.InnerText;
                            break;
                        case "DllName":
                            dllName = node.InnerText;
                            break;
                        case "CoordId":
                            coordId = Convert.ToInt32(node.InnerText);
                            break;
                        case "SupprotedCoordinates":
                            foreach (System.Xml.XmlNode coordNode in node.ChildNodes)
                            {
                                suportedCoordIds.Add(Convert.ToInt32(coordNode.InnerText));
                            }
                            break;
                        case "Name":
                            foreach (System.Xml.XmlNode nameNode in node.ChildNodes)
                            {
                                if (nameNode.Name == "EN")
                                {
                                    name = nameNode.InnerText;
                                }
                            }
                            break;
                        case "Info":
                            foreach (System.Xml.XmlNode infoNode in node.ChildNodes)
                            {
                                if (infoNode.Name == "EN")
                                {
                                    info = infoNode.InnerText;
                                }
                            }
                            break;
                        case "ZoomRange":
                            foreach (System.Xml.XmlNode rangeNode in node.ChildNodes)
                            {
                                if (rangeNode.Name == "ZoomMin")
                                {
                                    zoomMin = Convert.ToDouble(rangeNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else if (rangeNode.Name == "ZoomMax")
                                {
                                    zoomMax = Convert.ToDouble(rangeNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                            break;
                    }
                }
                return new MxpData(mxpFile, fileName, filePath, key, dllName, coordId, suportedCoordIds, name, info, zoomMin, zoomMax, zipPassword, encPassword);
            }
            catch (Exception ex)
            {
                Log.Write("Could not read the map package " + mxpFile, ex);
                return null;
            }
        }
    }

    /// <summary>
    /// MXS Map type 
    /// </summary>
    public class MXSMap : Map
    {
        /// <summary>
        /// collection of tile rectangles for the map
        /// </summary>
        TileCollection Tiles;

        /// <summary>
        /// Collect of tiles within this map.
        /// </summary>
        SubTileCollection SubTiles;

        /// <summary>
        /// Constructor for an MXS Map type.
        /// loads tile information from the map's .mxm and .mxt files.
        /// </summary>
        /// <param name="mxpData">Map data loaded from the .mxp file</param>
        public MXSMap(MxpData mxpData)
            : base(mxpData)
        {
            Tiles = new TileCollection(this.MxmFile, mxpData.Key);
            SubTiles = new SubTileCollection(this.MxtFile);
            if (Tiles == null || SubTiles == null)
            {
                throw new Exception();
            }
            foreach (Tile t in Tiles)
            {
                t.Activated = true;
            }

            l = (from tile in Tiles
                 select tile
                 ).Aggregate((tile1, tile2) => tile1.l < tile2.l ? tile1 : tile2).l;
            b = (from tile in Tiles
                 select tile
                 ).Aggregate((tile1, tile2) => tile1.b < tile2.b ? tile1 : tile2).b;
            r = (from tile in Tiles
                 select tile
                 ).Aggregate((tile1, tile2) => tile1.r > tile2.r ? tile1 : tile2).r;
            t = (from tile in Tiles
                 select tile
                 ).Aggregate((tile1, tile2) => tile1.t > tile2.t ? tile1 : tile2).t;
            w = r - l;
            h = t - b;
            cx = (l + r) / 2;
            cy = (b + t) / 2;
            mxpData.ZoomMin -= 1;
            mxpData.ZoomMax -= 1;
        }

        /// <summary>
        /// Gets the collection of tiles associated with this MXS Map.
        /// </summary>
        public TileCollection GetTiles()
        {
            return Tiles;
        }

        /// <summary>
        /// Gets the collection of sub-tiles associated with this MXS Map.
        /// </summary>
        public SubTileCollection GetSubTiles()
        {
            return SubTiles;
        }
    }

    /// <summary>
    /// Collection of Tiles.
    /// Loads and stores tile data from the maps .mxm file,
    /// allowing tile information to be used to locate
    /// map sub-tiles for rendering purposes.
    /// </summary>
    public class TileCollection : List<Tile>
    {
        /// <summary>
        /// File path for the .mxm map file.
        /// </summary>
        string file;

        /// <summary>
        /// key, used for encryption
        /// </summary>
        string key;

        /// <summary>
        /// Constructor for a Tile collection.
        /// </summary>
        /// <param name="mxmFile">The maps .mxm file.</param>
        /// <param name="key">encryption key for the file (the mxsFile)</param>
        public TileCollection(string mxmFile, string key)
        {
            this.file = mxmFile;
            this.key = key;
            Load();
        }

        /// <summary>
        /// Loads tiles from the given .mxm file. Called from the constructor.
        /// </summary>
        void Load()
        {
            BinaryReader br = new BinaryReader(new MemoryStream(File.ReadAllBytes(this.file)));
            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                string name = Encoding.ASCII.GetString(br.ReadBytes(128));
                name = name.Substring(0, name.IndexOf('\0'));

                double l = br.ReadDouble();
                double b = br.ReadDouble();
                double r = br.ReadDouble();
                double t = br.ReadDouble();

                int pos = br.ReadInt32();
                int size = br.ReadInt32();

                Add(new Tile(name, l, b, r, t, pos, size));
            }
        }

        /// <summary>
        /// Reloads the tile information stored within the collection.
        /// </summary>
        public void Reload()
        {
            Clear();
            Load();
        }

        /// <summary>
        /// Static method to create a TileCollection, loaded with tile 
        /// information based upon provided data.
        /// </summary>
        /// <param name="mxmFile">File name for the maps .mxm file</param>
        /// <param name="key">Encryption key used in the original creation of the .mxs file</param>
        public static TileCollection Create(string mxmFile, string key)
        {
            try
            {
                return new TileCollection(mxmFile, key);
            }
            catch (Exception ex)
            {
                Log.Write("Could not read the map tiles of " + mxmFile, ex);
                return null;
            }
        }
    }

    /// <summary>
    /// Point of interest (also known as POI or incident point), defines incident POI locations.
    /// </summary>
    public class POI : Entity
    {
        /// <summary>
        /// Unique ID, used to store and locate POIs
        /// </summary>
        public int id;

        /// <summary>
        /// Sarman event token
        /// </summary>
        public string token;

        /// <summary>
        /// Note held in this POI.
        /// </summary>
        public string note;

        /// <summary>
        /// Time of when this POI was created
        /// </summary>
        public string timestamp;

        /// <summary>
        /// Incident type code
        /// </summary>
        public int incidenttype;

        /// <summary>
        /// Flag stating whether the POI has been deleted
        /// </summary>
        public bool deleted;

        /// <summary>
        /// Time when the POI was deleted.
        /// </summary>
        public string deletedtimestamp;

        /// <summary>
        /// Incident code of a VPRS operation
        /// </summary>
        public int VPRSType;

        /// <summary>
        /// People effected in the VPRS
        /// </summary>
        public string occupants;

        /// <summary>
        /// Contact within the VPRS
        /// </summary>
        public string contactName;

        /// <summary>
        /// Address of the VPRS
        /// </summary>
        public string address;

        /// <summary>
        /// Post code of the VPRS
        /// </summary>
        public string postcode;
        /// <summary>
        /// Phone number of the contact in the VPRS
        /// </summary>
        public string phone;

        /// <summary>
        /// Email of the contact in the VPRS
        /// </summary>
        public string email;

        /// <summary>
        /// geographical point of the POI
        /// </summary>
        public Point point;

        /// <summary>
        /// Basic constructor for creating a new POI.
        /// </summary>
        /// <param name="p">Geographical Point</param>
        /// <param name="name">Incident Name</param>
        /// <param name="note">Associated notes</param>
        public POI(Point p, string name, string note)
        {
            this.id = SARMANData.GetNextPOIID();
            this.token = PUB.Settings.SARMANToken;
            this.timestamp = DateTime.UtcNow.ToString();
            this.deleted = false;
            this.name = name;
            this.note = note;
            this.incidenttype = 0;
            this.point = p;
            CalculateBounds();
            SARMANData.SavePOIToDatabase(this);
        }

        /// <summary>
        /// Constructor for a POI, used for VPRS creation
        /// </summary>
        /// <param name="p">Geographical Point</param>
        /// <param name="occupants">Occupants of the event</param>
        /// <param name="name">Name of the contact</param>
        /// <param name="address">Address of the incident</param>
        /// <param name="postcode">Postal address of the incident</param>
        /// <param name="phone">Contact's phone number</param>
        /// <param name="email">Email address of the contact</param>
        /// <param name="info">Additional information</param>
        /// <param name="VPRSType">The type of VPRS used for this POI</param>
        public POI(Point p, string occupants, string name, string address, string postcode, string phone, string email, string info, int VPRSType)
        {
            this.id = SARMANData.GetNextPOIID();
            this.token = PUB.Settings.SARMANToken;
            this.timestamp = DateTime.UtcNow.ToString();
            this.incidenttype = 1;
            this.VPRSType = VPRSType;
            this.name = SARMANData.GetNextVPRSName();
            this.occupants = occupants;
            this.contactName = name;
            this.address = address;
            this.postcode = postcode;
            this.phone = phone;
            this.email = email;
            this.note = info;
            this.deleted = false;
            this.point = p;
            CalculateBounds();
            SARMANData.SavePOIToDatabase(this);
        }

        /// <summary>
        /// Constructer using a queried database record.
        /// </summary>
        public POI(Schema.PointsOfInterest record)
        {
            this.id = record.ID;
            this.token = record.Token;
            this.name = record.Name;
            this.note = record.Note;
            this.timestamp = record.Timestamp;
            this.deleted = record.Deleted;
            this.deletedtimestamp = record.DeletedTimestamp;
            this.incidenttype = record.VPRSIncident;
            this.VPRSType = record.VPRSTypeID;
            this.occupants = record.Occupants;
            this.contactName = record.ContactName;
            this.address = record.Address;
            this.postcode = record.PostCode;
            this.phone = record.PhoneNumber;
            this.email = record.EmailAddress;
            this.point = new Point(record.Lon, record.Lat, ZalreDor.Common.CoordFormat.LatLon);
            CalculateBounds();
            return;
        }

        /// <summary>
        /// Part of the IEntity implementation. Calculates the boundaries for the POI
        /// </summary>
        protected override void CalculateBounds()
        {
            this.bounds = this.point.bounds;
        }

        /// <summary>
        /// Creates a new GPX file containing the stored POIs. Pushes the file to the web server.
        /// </summary>
        public static bool PushPOIFileToServer()
        {
            ZalreDor.exchange.WelvoRioExchangeService service = PUB.ExchangeService();
            string fileName = PUB.Settings.UserDataFolder + "/inbound_" + Activation.ActDeviceName + ".gpx";
            if (PUB.Settings.UserDataFolder.Length == 0)
            {
                fileName = PUB.UserDataFolder + "/inbound_" + Activation.ActDeviceName + ".gpx";
            }
            try
            {
                SARMANData data = PUB.GetSARMANData();

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", "no");
                doc.AppendChild(xmldecl);

                XmlElement gpxElement = GetGpxElement(doc);
                XmlElement metaData = GetMetaData(doc);
                doc.AppendChild(gpxElement);
                gpxElement.AppendChild(metaData);

                foreach (POI p in data.POIs)
                {
                    //only send incident points, not VPRS points
                    if (p.incidenttype == 0)
                    {
                        XmlElement poiElem = doc.CreateElement("poi");
                        poiElem.SetAttribute("lat", p.point.lat.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        poiElem.SetAttribute("lon", p.point.lon.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        XmlElement timeElem = doc.CreateElement("time");
                        timeElem.InnerText = Convert.ToDateTime(p.timestamp).ToString("yyyy-MM-ddTHH:mm:ss");
                        poiElem.AppendChild(timeElem);

                        XmlElement idElem = doc.CreateElement("id");
                        idElem.InnerText = p.id.ToString();
                        poiElem.AppendChild(idElem);

                        XmlElement nameElem = doc.CreateElement("name");
                        nameElem.InnerText = p.name;
                        poiElem.AppendChild(nameElem);

                        XmlElement noteElem = doc.CreateElement("desc");
                        noteElem.InnerText = p.note;
                        poiElem.AppendChild(noteElem);

                        XmlElement deleteElem = doc.CreateElement("deleted");
                        deleteElem.InnerText = p.deleted.ToString().ToLower();
                        poiElem.AppendChild(deleteElem);

                        if (p.deleted)
                        {
                            XmlElement deletedTimeElem = doc.CreateElement("timeDeleted");
                            deletedTimeElem.InnerText = Convert.ToDateTime(p.deletedtimestamp).ToString("yyyy-MM-ddTHH:mm:ss");
                            poiElem.AppendChild(deletedTimeElem);
                        }

                        XmlElement insertedByElem = doc.CreateElement("insertedBy");
                        insertedByElem.InnerText = PUB.Settings.VPRSUser;
                        poiElem.AppendChild(insertedByElem);

                        gpxElement.AppendChild(poiElem);
                    }
                }

                File.WriteAllText(fileName, doc.InnerXml);

                if (PUB.Settings.SARMANToken != "")
                {
                    byte[] gpxData = File.ReadAllBytes(fileName);
                    string error = "";
                    if (!service.PushSARMANGpx(Activation.ActEmail, Activation.ActPassword, PUB.Settings.SARMANToken, "SARMAN", fileName, gpxData, ref error))
                    {
                        throw new Exception(error);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                PUB.LogError("Could not upload POI file to the server.", ex);
                return false;
            }
        }

        /// <summary>
        /// Creates the root gpx element
        /// </summary>
        /// <param name="xdoc">Parent xml document</param>
        /// <returns>Root gpx element</returns>
        static XmlElement GetGpxElement(XmlDocument xdoc)
        {
            XmlElement gpx = xdoc.CreateElement("gpx");
            Action<string, string> addAttribute = (name, value) =>
            {
                XmlAttribute attr = xdoc.CreateAttribute(name);
                attr.Value = value;
                gpx.Attributes.Append(attr);
            };
            addAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            addAttribute("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
            addAttribute("version", "1.1");
            addAttribute("creator", "Created with MX VPRS Mobile");
            addAttribute("xmlns", "http://www.topografix.com/GPX/1/1");
            return gpx;
        }

        /// <summary>
        /// Creates the metadata element for a gpx file
        /// </summary>
        /// <param name="xdoc">Parent Xml document</param>
        /// <returns>meta data element</returns>
        static XmlElement GetMetaData(XmlDocument xdoc)
        {
            XmlElement md = xdoc.CreateElement("metadata");
            XmlElement desc = xdoc.CreateElement("desc");
            desc.InnerText = "Created with MX Map Mobile";
            XmlElement link = xdoc.CreateElement("link");
            XmlAttribute linkAtt = xdoc.CreateAttribute("href");
            linkAtt.Value = "http://www.mapvendor.example";
            XmlElement text = xdoc.CreateElement("text");
            text.InnerText = "Map Vendor Ltd";
            XmlElement time = xdoc.CreateElement("time");
            time.InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss"); //2010-06-19T08:16:27
            link.Attributes.Append(linkAtt);
            link.AppendChild(text);
            md.AppendChild(desc);
            md.AppendChild(link);
            md.AppendChild(time);
            return md;
        }
    }

    /// <summary>
    /// Geographical point, can be expressed in Easting/Northing format.
    /// </summary>
    public class Point : Entity
    {
        /// <summary>
        /// Coords of this point in Easting/Northing format
        /// </summary>
        private ZalreDor.Common.Coord coord;

        /// <summary>
        /// Timestamp of creation
        /// </summary>
        public DateTime time;

        /// <summary>
        /// Unix time stamp of creation
        /// </summary>
        public double epoch;

        /// <summary>
        /// Altitude of this point in metres.
        /// </summary>
        public double altitude;

        /// <summary>
        /// Speed at this point in metres per second.
        /// </summary>
        public double speed;

        /// <summary>
        /// Accuracy % of this point.
        /// </summary>
        public double accuracy;

        /// <summary>
        /// Beacon's latest message type
        /// </summary>
        public string msgType;

        /// <summary>
        /// Beacon's latest message content
        /// </summary>
        public string msgContent;

        /// <summary>
        /// Beacon's latest battery level
        /// </summary>
        public string battery;

        /// <summary>
        /// Beacon acknowledgment flag
        /// </summary>
        public bool acknowledged;

        /// <summary>
        /// Id of the beacon record when it was parsed from the database.
        /// </summary>
        public int recordid;

        /// <summary>
        /// Device ID of the parent beacon.
        /// </summary>
        private string beaconDeviceID;

        /// <summary>
        /// Pin of the parent beacon.
        /// </summary>
        private string beaconPin;

        /// <summary>
        /// Beacon's latest longitude position
        /// </summary>
        private double lon1;

        /// <summary>
        /// Beacons latest latitude position
        /// </summary>
        private double lat1;

        /// <summary>
        /// Easting of this point in m.
        /// </summary>
        public double x { get { return this.coord.easting; } }

        /// <summary>
        /// Northing of this point in m.
        /// </summary>
        public double y { get { return this.coord.northing; } }

        /// <summary>
        /// Lattitude of this point in degrees.
        /// </summary>
        public double lat { get { return this.coord.lat; } }

        /// <summary>
        /// Longitude of this point in degrees.
        /// </summary>
        public double lon { get { return this.coord.lon; } }

        /// <summary>
        /// Constructor for a basic geospatial point
        /// </summary>
        /// <param name="easting_or_lon">lat or easting, depending on format parameter</param>
        /// <param name="northing_or_lat">lon or northting, depending on format parameter</param>
        /// <param name="format">The format in which the first two parameters were provided as</param>
        public Point(double easting_or_lon, double northing_or_lat, ZalreDor.Common.CoordFormat format = CoordFormat.LatLon)
        {
            this.coord = new Coord(easting_or_lon, northing_or_lat, format);
            this.time = DateTime.UtcNow;
            CalculateBounds();
        }

        /// <summary>
        /// Overloaded Constructor for a point, can be used for GPS points where altitude,
        /// speed, and accuracy etc is needed
        /// </summary>
        /// <param name="easting_or_lon">lat or easting, depending on format parameter</param>
        /// <param name="northing_or_lat">lon or northting, depending on format parameter</param>
        /// <param name="altin">Altitude point</param>
        /// <param name="speedin">Speed value</param>
        /// <param name="accin">Accuracy value</param>
        /// <param name="format">The format in which the first two parameters were provided as</param>
        public Point(double easting_or_lon, double northing_or_lat, double altin, double speedin, double accin, ZalreDor.Common.CoordFormat format = CoordFormat.LatLon)
        {
            this.coord = new Coord(easting_or_lon, northing_or_lat, format);
            this.altitude = altin;
            this.speed = speedin;
            this.accuracy = accin;
            this.time = DateTime.UtcNow;
            CalculateBounds();
        }

        /// <summary>
        /// Overloaded constructor for a point, can be used for recording tracked points
        /// via parsed beacon messages.
        /// </summary>
        /// <param name="easting_or_lon">lat or easting, depending on format parameter</param>
        /// <param name="northing_or_lat">lon or northting, depending on format parameter</param>
        /// <param name="format">The format in which the first two parameters were provided as</param>
        public Point(DateTime when, string msgtype, string msgcontent, string batteryLevel, int recordID, double easting_or_lon, double northing_or_lat, ZalreDor.Common.CoordFormat format = CoordFormat.LatLon)
        {
            this.coord = new Coord(easting_or_lon, northing_or_lat, format);
            this.time = when;
            this.msgType = msgtype;
            this.msgContent = msgcontent;
            this.battery = batteryLevel;
            this.acknowledged = false;
            this.recordid = recordID;
            CalculateBounds();
        }

        /// <summary>
        /// Constructor for a point, for VPRS/SARMAN MOB points.
        /// </summary>
        /// <param name="id">The parent beacon deviceID</param>
        /// <param name="pin">The parent beacon pin</param>
        /// <param name="when">Time for this point</param>
        /// <param name="msgType">Beacon alert/msg type</param>
        /// <param name="msgContent">Beacon's alert/msg content</param>
        /// <param name="battery">Beacon's battery level</param>
        /// <param name="accuracy">Accuracy % of the point</param>
        /// <param name="altitude">Altitude position in m.</param>
        /// <param name="speed">Speed in m/s.</param>
        public Point(string id, string pin, DateTime when, string msgType, string msgContent, string battery, double x, double y, double accuracy, double altitude, double speed)
        {
            this.beaconDeviceID = id;
            this.beaconPin = pin;
            this.time = when;
            this.epoch = time.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            this.msgType = msgType;
            this.msgContent = msgContent;
            this.battery = battery;
            this.lon1 = x;
            this.lat1 = y;
            this.accuracy = accuracy;
            this.altitude = altitude;
            this.speed = speed;
            this.coord = new Coord(lon1, lat1, CoordFormat.LatLon);
            CalculateBounds();
        }

        /// <summary>
        /// Constructer using a recorded database row.
        /// </summary>
        public Point(Schema.BeaconRecord record)
        {
            DateTime unixTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            this.epoch = Convert.ToDouble(record.Timestamp);
            this.time = unixTime.AddSeconds(Convert.ToDouble(record.Timestamp));
            this.epoch = time.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            this.msgType = record.msgType;
            this.msgContent = record.msgContent;
            this.battery = record.Battery;
            this.lon1 = record.Lon;
            this.lat1 = record.Lat;
            this.accuracy = record.Accuracy;
            this.altitude = record.Altitude;
            this.speed = record.Speed;
            this.coord = new Coord(lon1, lat1, CoordFormat.LatLon);
            CalculateBounds();
        }

        /// <summary>
        /// Part of the IEntity Implemntation. Calculates the boundaries for the point.
        /// </summary>
        protected override void CalculateBounds()
        {
            this.bounds = new Rectangle(x, y, 0, 0);
        }
    }

    /// <summary>
    /// Polyline element, represents a series of tracked geographical points,
    /// Such as those gather for exercise or incident searching purposes.
    /// </summary>
    public class Polyline : Entity
    {
        public List<Point> points;    // List of all of the coordinate points in this polyline

        /// <summary>
        /// Default constructor for a polyline
        /// </summary>
        public Polyline()
            : base()
        {
            points = new List<Point>();
        }

        /// <summary>
        /// Default constructor for a polyline, given a List of existing points.
        /// </summary>
        public Polyline(List<Point> points)
            : base()
        {
            this.points = new List<Point>();
            foreach (Point p in points)
                this.points.Add(p);
            CalculateBounds();
        }

        /// <summary>
        /// Adds another point to the polyline's list;
        /// </summary>
        public void AddPoint(Point p)
        {
            points.Add(p);
            CalculateBounds();
        }

        /// <summary>
        /// Adds multiple points to the polyline's list
        /// </summary>
        /// <param name="points">list of points to add</param>
        public void AddPoints(IEnumerable<Point> points)
        {
            this.points.AddRange(points);
            CalculateBounds();
        }

        /// <summary>
        /// Part of the IEntity implemntation. Calculates the polyline's boundaries
        /// </summary>
        protected override void CalculateBounds()
        {
            if (points.Count == 0)
            {
                bounds = new Rectangle(0, 0, 0, 0);
                return;
            }

            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;

            foreach (Point p in points)
            {
                if (p.x < minX)
                {
                    minX = p.x;
                }
                if (p.x > maxX)
                {
                    maxX = p.x;
                }
                if (p.y < minY)
                {
                    minY = p.y;
                }
                if (p.y > maxY)
                {
                    maxY = p.y;
                }
            }
            this.bounds = new Rectangle((minX + maxX) / 2, (minY + maxY) / 2, maxX - minX, maxY - minY);
        }
    }
}
