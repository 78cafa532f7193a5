/*
 * Keeps a local SQLite store of tracking devices and their position records in step with remote
 * HTTP services, and builds Device objects with trail styling, a latest point and a history Route.
 * The static connection db is opened by CreateDatabaseTables, reached through DatabaseExists, and
 * must exist before any of the database methods here run. GetDeviceAndHistoryFromWeb fetches an
 * XML device list and hands each Device element to ReadDevice. ReadDevice parses the element,
 * attaches line width and colour, loads history from the web while tracking or from the database
 * otherwise, and saves the device row. ReadEntitiesFromDB rebuilds the same objects from the two
 * tables alone, for use without the web services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.IO;
using SQLite;


namespace ZalreDor.Common
{
    public class TrackerData
    {
        /// <summary>
        /// Static initializers run once, in textual order, so DBpath is fixed from DBfolder and
        /// DBfilename when the type is first used; assigning either of them later does not change
        /// DBpath.
        /// </summary>
        public static string DBfilename = "tracker.db";
        public static string DBfolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string DBpath = Path.Combine(DBfolder, DBfilename);
        /// <summary>
        /// Shared by every database method in this class. It stays null until CreateDatabaseTables
        /// succeeds, and each call to that method replaces it with a new connection.
        /// </summary>
        public static SQLiteConnection db;

        /// <summary>
        /// Empties both tables but keeps their definitions. The two deletes are separate
        /// statements, so if the second throws, Devices is already empty when false is returned.
        /// </summary>
        public static bool ClearDatabase()
        {
            try
            {
                db.Execute("Delete from Devices");
                db.Execute("Delete from DeviceData");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Always returns true, because it opens or creates the database rather than testing for
        /// it. Any failure is logged inside CreateDatabaseTables and does not reach this method.
        /// </summary>
        public static bool DatabaseExists()
        {
            CreateDatabaseTables();
            return true;
        }
        /// <summary>
        /// Opens a fresh connection at DBpath and has sqlite-net create the Devices and DeviceData
        /// tables from the schema classes when they do not yet exist.
        /// </summary>
        public static void CreateDatabaseTables()
        {
            try
            {
                db = new SQLiteConnection(DBpath);
                db.CreateTable<Schema.Devices>();
                db.CreateTable<Schema.DeviceData>();
            }
            catch(Exception e)
            {
                Log.Write("Tracker: could not open or create the tracker database", e);
            }
        }
        /// <summary>
        /// The instance-level view over devices; set once by the constructor and read through
        /// Devices.
        /// </summary>
        EntityCollection Entities;

        /// <summary>
        /// Calls GetDevices on the wrapped collection on every read, so results follow any later
        /// changes to that collection.
        /// </summary>
        public IEnumerable<Device> Devices
        {
            get
            {
                return Entities.GetDevices();
            }
        }

        public TrackerData(EntityCollection entities)
        {
            Entities = entities;
        }

        /// <summary>
        /// Rebuilds every stored device offline. For each Devices row it copies the columns into a
        /// Device, attaches trail width and colour, takes the newest stored position and loads the
        /// history window. An exception from any row, whether from the query, a conversion or a
        /// history read, ends the loop; it is logged and the devices collected so far are returned.
        /// </summary>
        internal static IEnumerable<Entity> ReadEntitiesFromDB()
        {
            EntityCollection tes = new EntityCollection();

            try
            {
                IEnumerable<Schema.Devices> result = db.Query<Schema.Devices>("select * from Devices");
                foreach (Schema.Devices item in result)
                {
                    Device device = new Device();
                    // The integer primary key becomes the string id that SaveDevice later converts
                    // back with Convert.ToInt32.
                    device.id = item.ID.ToString();
                    device.deviceID = item.DeviceID;
                    device.customerID = item.CustomerID;
                    device.type = item.DeviceType;
                    device.category = item.GroupName;
                    device.name = item.DeviceName;
                    device.trailWidth = item.LineWidth;
                    device.trailLineType = item.LineDashStyle;
                    device.trailColour = item.LineColor;
                    device.trailOpacity = item.LineOpacity;
                    device.braririoID = item.BraririoID;
                    device.img = item.Icon;
                    device.iconColour = item.IconColour;
                    device.iconFill = item.IconFill;
                    device.show = item.Show;
                    device.showTrail = item.ShowTracks;
                    //Trail Data
                    device.AttachData(Entity.DataNames.linewidth, Convert.ToSingle(device.trailWidth));
                    // Builds the trail colour from the stored colour text and integer opacity.
                    // ReadDevice instead chooses between two Color constructors depending on
                    // whether the colour starts with '#'.
                    device.AttachData(Entity.DataNames.linecolor, new Color(device.trailColour, device.trailOpacity));

                    //Most recent position
                    device.point = GetMostRecentLocationForDeviceFromDB(device.customerID.ToString(), device.braririoID, device.type);
                    // The window ends at the current UTC time and starts TrackerHistory hours
                    // earlier. For example, a setting of 24 gives a window of exactly the last 24
                    // hours.
                    DateTime Now = DateTime.UtcNow;
                    DateTime from = Now.Subtract(new TimeSpan(PUB.Settings.TrackerHistory, 0, 0));
                    // Sets device.history only when the window contains rows; otherwise the device
                    // has no history from this call.
                    GetHistoryForDeviceFromDB(device, from, Now);

                    if (device != null)
                    {
                        tes.Add(device);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Tracker: could not load the devices from the database", e);
            }
            return tes;
        }
        /// <summary>
        /// Loads the rows for one device, matched on braririoID and type, whose Timestamp falls at
        /// or after the start of the window, oldest first. It turns each row into a history Point
        /// and wraps them in a Route. The to argument does not limit the query.
        /// </summary>
        private static void GetHistoryForDeviceFromDB(Device d, DateTime from, DateTime to)
        {
            // The "s" format gives sortable text such as 2000-01-31T13:05:09. The SQL >= on the
            // Timestamp column therefore compares in time order, provided stored rows use the same
            // format, as the SPOT and MOBILE readers do.
            string text_from = string.Format("{0:s}", from);

            IEnumerable<Schema.DeviceData> result = db.Query<Schema.DeviceData>("select * from DeviceData where DeviceID = ? and Timestamp >= ? and DeviceType = ? order by Timestamp asc", d.braririoID, text_from, d.type);
            List<DeviceData> ddList = new List<DeviceData>();
            List<Point> historyData = new List<Point>();
            foreach (Schema.DeviceData item in result)
            {
                ddList.Add(new DeviceData(
                    item.ID.ToString(), item.RecordID, item.DeviceID, item.DeviceType, item.Lat.ToString(), item.Lon.ToString(),
                          Convert.ToInt32(item.Alt), Convert.ToInt32(item.Speed), Convert.ToInt32(item.Course),
                          item.Timestamp, item.MessageType, item.MessageContent, item.Acknowledged.ToString(), item.Battery, item.Temperature, new Point(item.Lon, item.Lat, CoordFormat.LatLon)
                         ));

                // Only these six message types, in any letter case, are kept on the history point;
                // any other type is blanked. The change is made to the in-memory row only and is
                // never written back.
                switch (item.MessageType.ToUpper())
                {
                    case "OK":
                    case "CUSTOM":
                    case "HELP":
                    case "HELPCANCEL":
                    case "ITEM911":
                    case "ITEM911CANCEL":
                        break;
                    default:
                        item.MessageType = "";
                        break;
                }

                // The stored Timestamp text is parsed back to a DateTime and RecordID to an int.
                // If either cannot be converted, the exception leaves this method and ends the
                // caller's processing.
                historyData.Add(new Point(Convert.ToDateTime(item.Timestamp), item.MessageType, item.MessageContent, item.Battery, Convert.ToInt32(item.RecordID), item.Lon, item.Lat, CoordFormat.LatLon));
            }
            // An empty result leaves d.history as it was instead of replacing it with an empty
            // Route.
            if (historyData.Count > 0)
            {
                d.history = new Route(historyData);
               }
        }

        /// <summary>
        /// Returns the position of the row with the latest Timestamp for this device ID and type,
        /// or null when no row exists. Only DeviceID and DeviceType filter the query.
        /// </summary>
        private static Point GetMostRecentLocationForDeviceFromDB(string customerID, string braririoID, string deviceType)
        {
            IEnumerable<Schema.DeviceData> result = db.Query<Schema.DeviceData>("select * from DeviceData where DeviceID = ? and DeviceType = ? order by Timestamp desc limit 1", braririoID, deviceType);
            foreach (Schema.DeviceData item in result)
            {
                    // The query is limited to one row, so the first pass through the loop is the
                    // answer.
                    return new Point(item.Lon, item.Lat, CoordFormat.LatLon);
            }
           
            return null;
        }

        /// <summary>
        /// Upserts a device keyed on braririoID and type. When matching rows exist, only the
        /// display and trail fields and the name and group are updated. Otherwise a full row is
        /// inserted using the device's own id as primary key. The return value reflects the
        /// database write only; pushing to the server is optional and does not change it.
        /// </summary>
        internal static bool SaveDevice(Device d, bool WebUpdate = false)
        {
            bool successful = false;
 
            //Check if it is in the database already
            IEnumerable<Schema.Devices> result = db.Query<Schema.Devices>("select * from Devices where DeviceID = ? and DeviceType = ?", d.braririoID, d.type);
            if (result.Count() > 0)
            {
                foreach (Schema.Devices row in result)
                {
                    row.Show = d.show;
                    row.ShowTracks = d.showTrail;
                    row.IconColour = d.iconColour;
                    row.IconFill = d.iconFill;
                    row.LineColor = d.trailColour;
                    row.LineDashStyle = d.trailLineType;
                    row.LineOpacity = d.trailOpacity;
                    row.LineWidth = d.trailWidth;
                    row.DeviceName = d.name;
                    row.GroupName = d.category;
                    // Each matching row is updated in turn, and successful keeps only the outcome
                    // of the last update, so with two matching rows an earlier failure is hidden
                    // by a later success.
                    successful = (db.Update(row) > 0);
                }
            }
            else
            {
                // Convert.ToInt32 turns a null id into 0 and throws on non-numeric text, so a bad
                // id raises an exception instead of inserting. ESN is filled from the device name.
                Schema.Devices row = new Schema.Devices
                {
                    ID = Convert.ToInt32(d.id),
                    DeviceID = d.braririoID,
                    CustomerID = d.customerID,
                    DeviceType = d.type,
                    DeviceName = d.name,
                    GroupName = d.category,
                    IconColour = d.iconColour,
                    IconFill = d.iconFill,
                    LastSeen = d.LastSeen.ToString(),
                    LastRecordID = d.lastRecordID,
                    Show = d.show,
                    ShowTracks = d.showTrail,
                    Icon = d.img,
                    LineColor = d.trailColour,
                    LineWidth = d.trailWidth,
                    LineDashStyle = d.trailLineType,
                    LineOpacity = d.trailOpacity,
                    ESN = d.name,
                    BraririoID = d.braririoID
                };

                successful = (db.Insert(row) > 0);
                
            }

            //Save device to server
            if (WebUpdate)
            {
                // Server errors are logged inside SaveDeviceToServer and do not affect the value
                // returned here.
                SaveDeviceToServer(d);
            }

            return successful;
        }



        /// <summary>
        /// Sends the device's name, group, trail and icon settings to the server as one GET query
        /// string, using a different endpoint and ID key for SPOT and MOBILE devices. For any other
        /// type nothing is sent. The response body is ignored; only an exception, which is logged,
        /// signals failure.
        /// </summary>
        private static void SaveDeviceToServer(Device d)
        {
            HttpWebRequest request = null;

            if (d.type == "SPOT")
            {
                // Name and group are percent-escaped with Uri.EscapeDataString, but the colours
                // only have '#' replaced, so "#A1B2C3" is sent as "%23A1B2C3". Without that, the
                // '#' would start a URL fragment and cut off the rest of the query. These strings
                // are built before the try block, so a null name, group or colour throws out to
                // SaveDevice's caller.
                string uri = "http://www.tracking-service.example/gprs/spot2/2017_save_device_details.php?{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}&{9}";
                object[] args = {
                                "braririo_id="+ d.braririoID,
                                "customer_id="+ Convert.ToString(d.customerID),
                                "group="+ Uri.EscapeDataString(d.category),
                                "name="+ Uri.EscapeDataString(d.name),
                                "trailwidth="+ Convert.ToString(d.trailWidth),
                                "trailtype="+ d.trailLineType,
                                "trailcolour="+ d.trailColour.Replace("#", "%23"),
                                "trailopacity="+ Convert.ToString(d.trailOpacity),
                                "colour=" + d.iconColour.Replace("#", "%23") ,
                                "fill="+ Convert.ToString(d.iconFill)};
                request = (HttpWebRequest)HttpWebRequest.Create(PUB.Redirect(string.Format(uri, args)));
            }
            else if (d.type == "MOBILE")
            {
                // Same query as for SPOT except that the device ID is sent under the key deviceid
                // instead of braririo_id.
                string uri = "http://www.tracking-service.example/gprs/spot2/SaveMobileDeviceDetails.php?{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}&{9}";
                object[] args = {
                                "deviceid="+ d.braririoID,
                                "customer_id="+ Convert.ToString(d.customerID),
                                "group="+ Uri.EscapeDataString(d.category),
                                "name="+ Uri.EscapeDataString(d.name),
                                "trailwidth="+ Convert.ToString(d.trailWidth),
                                "trailtype="+ d.trailLineType,
                                "trailcolour="+ d.trailColour.Replace("#", "%23"),
                                "trailopacity="+ Convert.ToString(d.trailOpacity),
                                "colour=" + d.iconColour.Replace("#", "%23") ,
                                "fill="+ Convert.ToString(d.iconFill)};
                request = (HttpWebRequest)HttpWebRequest.Create(PUB.Redirect(string.Format(uri, args)));
            }

            // Reached with no request only when the type is neither SPOT nor MOBILE.
            if (request == null)
            {
                return;
            }

            // Timeout is in milliseconds, so the call gives up after 10 seconds and the resulting
            // exception is logged below.
            request.Timeout = 10000;
            request.ContentType = "text/html";
            request.Method = "GET";

            try
            {
                // The response is only opened and disposed. HttpWebRequest throws WebException for
                // error status codes and timeouts, so these reach the catch.
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse) { }
            }
            catch (Exception ex)
            {
                Log.Write("Tracker: could not save the device " + d.name + " to the server", ex);
            }
        }

        /// <summary>
        /// Marks the first DeviceData row with this RecordID as acknowledged. It returns true when
        /// that update changed a row and false when no row matches. The SPOT and MOBILE readers
        /// store alert-type records with Acknowledged = 0, which this sets to 1.
        /// </summary>
        internal static bool AcknowledgeMessage(int recordID)
        {
            IEnumerable<Schema.DeviceData> result = db.Query<Schema.DeviceData>("select * from DeviceData where RecordID = ?", recordID);
            foreach (Schema.DeviceData row in result)
            {
                row.Acknowledged = 1;
                return (db.Update(row) > 0);
            }
            return false;
        }

        /// <summary>
        /// Downloads the account's device list as XML and turns each Device element into a Device
        /// through ReadDevice, which already saves it and loads its history. When a device matches
        /// one in PUB.TrackerEntities on braririoID and type, the local show, showTrail and name
        /// values are copied over the server's and the device is saved again. Any exception is
        /// logged and the devices found so far are returned.
        /// </summary>
        internal static IEnumerable<Entity> GetDeviceAndHistoryFromWeb()
        {
            EntityCollection Existing = PUB.TrackerEntities;
            EntityCollection Found = new EntityCollection();

            //Get devices from Web site
            string uri = "http://yb.tracking-service.example/Devices.asmx/Get?username={0}&password={1}";
            // The tracker username and password from settings are placed into the query string of
            // the request.
            object[] args = { PUB.Settings.TrackerUsername, PUB.Settings.TrackerPassword };
            WebRequest request = WebRequest.Create(PUB.Redirect(string.Format(uri, args)));
            // Five seconds, half the timeout used by the other requests in this class.
            request.Timeout = 5000;
            request.ContentType = "application/xml";
            request.Method = "GET";

            Device d;
            try
            {

                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    // A non-OK status is only printed; the body is still read and parsed.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        Console.Out.WriteLine("Error fetching data. Server resturned status code: {0}", response.StatusCode);
                    }
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        String s = reader.ReadToEnd();
                        if (String.IsNullOrWhiteSpace(s))
                        {
                            Console.Out.WriteLine("Response contained empty body...");
                        }
                        else
                        {
                            // Turns entity-escaped markup in the body into real tags, so nested
                            // Device elements become parseable. Other entities, such as &amp;, are
                            // left unchanged.
                            s = s.Replace("&gt;", ">").Replace("&lt;", "<");
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(s);
                            // Matches Device elements at any depth, so the list is found wherever
                            // it sits in the returned document.
                            XmlNodeList list = doc.GetElementsByTagName("Device");
                            if (list.Count > 0)
                            {
                                foreach (XmlNode device in list)
                                {
                                    // ReadDevice returns null only after catching and logging an
                                    // error; such devices are left out of the result.
                                    d = TrackerData.ReadDevice(device);
                                    if (d == null)
                                    {
                                        continue;
                                    }

                                    //Save in database..
                                    bool exists = false;
                                    // A device counts as already known only when both braririoID
                                    // and type match an entry in the shared collection.
                                    foreach (Device x in Existing.GetDevices())
                                    {
                                        if (d.braririoID == x.braririoID && d.type == x.type)
                                        {
                                            exists = true;
                                            break;
                                        }
                                    }
                                    if (!exists)
                                    {
                                        //Create new device
                                        SaveDevice(d, false);
                                    }

                                    //Update existing device
                                    foreach (Device x in Existing.GetDevices())
                                    {
                                        // For a known device, the local visibility flags and name
                                        // replace the values just parsed from the server, so a
                                        // user's local renaming or hiding survives a refresh, and
                                        // that is saved to the database.
                                        if (d.braririoID == x.braririoID && d.type == x.type)
                                        {
                                            d.show = x.show;
                                            d.showTrail = x.showTrail;
                                            d.name = x.name;
                                            SaveDevice(d, false);
                                            break;
                                        }
                                    }

                                    if (d != null)
                                    {
                                        Found.Add(d);
                                    }
                                }
                            }
                            else
                            {
                                Console.Out.WriteLine("Error getting devices " + doc.InnerXml);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PUB.LogError("Could not get data from server.", ex);
            }
            return Found;
        }

        /// <summary>
        /// Fills a Device from the child elements of one XML Device node, matching element names
        /// without regard to case and ignoring unknown ones. It then derives an icon colour when
        /// none is given, attaches trail data, loads history and saves the device. Any conversion
        /// error, such as non-numeric CustomerID, TrailWidth or TrailOpacity text, makes it log and
        /// return null instead of a partial device.
        /// </summary>
        private static Device ReadDevice(XmlNode device)
        {

            try
            {
                // Fallback trail values used for the attached line data when the XML has no
                // matching elements. Each value is overwritten alongside the device field when its
                // element appears.
                string txtColour = "0|0|255";
                string txtOpacity = "0";
                string txtWidth = "3";
                Device d = new Device();
                // New devices from the server start visible, with their trail shown, until local
                // settings are applied by the caller.
                d.show = true;
                d.showTrail = true;

                // Iterates the direct child nodes only. InnerXml is used for values, so any markup
                // or entities inside an element are taken as raw text.
                foreach (XmlNode node in device)
                {
                    switch (node.Name.ToUpper())
                    {
                        case "ID":
                            d.id = node.InnerXml;
                            break;
                        case "DEVICEID":
                            d.deviceID = node.InnerXml;
                            break;
                        case "CUSTOMERID":
                            d.customerID = Convert.ToInt32(node.InnerXml);
                            break;
                        case "DEVICETYPE":
                            d.type = node.InnerXml;
                            break;
                        case "CATEGORY":
                            d.category = node.InnerXml;
                            break;
                        case "TRACKERNAME":
                            d.name = node.InnerXml;
                            break;
                        case "TRAILWIDTH":
                            d.trailWidth = Convert.ToInt32(node.InnerXml);
                            txtWidth = Convert.ToString(d.trailWidth);
                            break;
                        case "TRAILLINETYPE":
                            d.trailLineType = node.InnerXml;
                            break;
                        case "TRAILCOLOUR":
                            d.trailColour = node.InnerXml;
                                txtColour =  d.trailColour;
                            break;
                        case "TRAILOPACITY":
                            d.trailOpacity = Convert.ToInt32(node.InnerXml);
                            txtOpacity = Convert.ToString(d.trailOpacity);
                            break;
                        case "DEVICESERVERID":
                            d.braririoID = node.InnerXml;
                            break;
                        case "CUSTOMERNAME":
                            d.customerName = node.InnerXml;
                            break;
                        case "IMG_FILE_PATH":
                            d.img = node.InnerXml;
                            break;
                        case "TRACKER_COLOUR":
                            d.iconColour = node.InnerXml;
                            break;
                        case "TRACKER_FILL":
                            // Only the text "true", in any letter case, sets fill to 1; every
                            // other value, including an empty one, gives 0.
                            if (node.InnerXml.ToUpper() == "TRUE")
                            {
                                d.iconFill = 1;
                            }
                            else
                            {
                                d.iconFill = 0;
                            }
                            break;
                    }
                }
                //Backwards compatibility
                if (d.iconColour.Length == 0 && d.img.Length > 0)
                {
                    try
                    {
                        String s = Path.GetFileNameWithoutExtension(d.img).Replace(" ", "");
                        d.iconColour = ColorUtils.GetColorHexFromName(s);
                    }
                    catch (Exception x)
                    {
                        d.iconColour = "#FF0000";
                    }

                }
                else if (d.iconColour.Length == 0)
                {
                    // No colour and no image: the same fixed fallback colour is used.
                    d.iconColour = "#FF0000";
                }

                //Trail Data
                d.AttachData(Entity.DataNames.linewidth, Convert.ToSingle(txtWidth));
                // A colour starting with '#' is paired with an integer opacity. Any other colour
                // form, including the default text in txtColour, goes to the constructor that
                // takes the opacity as a string.
                if (d.trailColour.StartsWith("#"))
                {
                    d.AttachData(Entity.DataNames.linecolor, new Color(txtColour, Convert.ToInt32(txtOpacity)));
                }
                else
                {
                    d.AttachData(Entity.DataNames.linecolor, new Color(txtColour, txtOpacity));
                }

                DateTime Now = DateTime.UtcNow;
                DateTime from = Now.Subtract(new TimeSpan(PUB.Settings.TrackerHistory, 0, 0));
                // History comes from the live services only while the shared tracker is active. In
                // that case only SPOT and MOBILE types, in any letter case, get a history, and any
                // other type gets none. When not tracking, every type reads from the local
                // database.
                if (PUB.tracker != null && PUB.tracker.IsTracking)
                {
                    if (d.type.ToUpper() == "SPOT")
                    {
                        GetHistoryForDeviceSPOT(d, from, Now);
                    }
                    else if(d.type.ToUpper() == "MOBILE")
                    {
                        GetHistoryForDeviceMOBILE(d, from, Now);
                    }
                }
                else
                {
                    GetHistoryForDeviceFromDB(d, from, Now);
                }

                Schema.Devices row = new Schema.Devices
                {
                    ID = Convert.ToInt32(d.id),
                    DeviceID = d.braririoID,
                    CustomerID = d.customerID,
                    DeviceType = d.type,
                    DeviceName = d.name,
                    GroupName = d.category,
                    IconColour = d.iconColour,
                    IconFill = d.iconFill,
                    LastSeen = d.LastSeen.ToString(),
                    LastRecordID = d.lastRecordID,
                    Show = d.show,
                    ShowTracks = d.showTrail,
                    Icon = d.img,
                    LineColor = d.trailColour,
                    LineWidth = d.trailWidth,
                    LineDashStyle = d.trailLineType,
                    LineOpacity = d.trailOpacity,
                    ESN = d.name,
                    BraririoID = d.braririoID
                };
                // Makes sure both tables exist before SaveDevice queries them. Failures here are
                // ignored, and an error in the following save is caught by the outer handler.
                try
                {
                    db.CreateTable<Schema.Devices>();
                    db.CreateTable<Schema.DeviceData>();
                }
                catch
                {

                }

                // Saves locally without pushing back to the server, since these values have just
                // come from it.
                SaveDevice(d, false);
                return d;
            }
            catch (Exception x)
            {
                // Any error while reading the element ends up here, and the caller skips the
                // device.
                Log.Write("Tracker: a device from the server could not be read", x);
                return null;
            }
        }

        /// <summary>
        /// Asks the server for a device's latest position. The reply is pipe-separated key=value
        /// pairs, for example "latitude=12.5|longitude=-3.25", which gives lat 12.5 and lon -3.25.
        /// A Point is returned only when a non-zero latitude was parsed. A latitude of exactly 0, a
        /// missing field or a failed request all give null, while a zero longitude is still
        /// accepted.
        /// </summary>
        public static Point GetMostRecentLocationForDevice(String customerID, String deviceID)
        {

            double lat = 0;
            double lon = 0;
            string uri = "http://www.tracking-service.example/gprs/spot2/0004_records_device_id_braririo_id.php?customer_id={0}&braririo_id={1}";
            object[] args = { customerID, deviceID };
            WebRequest request = WebRequest.Create(PUB.Redirect(string.Format(uri, args)));
            request.Timeout = 10000;
            request.ContentType = "text/html";
            request.Method = "GET";

            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        Console.Out.WriteLine("Error fetching data. Server resturned status code: {0}", response.StatusCode);
                    }
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        String s = reader.ReadToEnd();
                        // The raw reply is echoed to the console before it is parsed.
                        Console.WriteLine(s);
                        String[] vals = s.Split('|');
                        foreach (String val in vals)
                        {
                            String[] pairs = val.Split('=');
                            switch (pairs[0])
                            {
                                case "latitude":
                                    // The invariant culture makes '.' the decimal separator
                                    // whatever the device's locale, so "12.5" is never read as 125
                                    // or rejected.
                                    lat = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                    break;
                                case "longitude":
                                    lon = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PUB.LogError("Could not get most recent position from server.", ex);
            }

            if (lat != 0)
            {
                return new Point(lon, lat, CoordFormat.LatLon);
            }
            return null;
        }

        /// <summary>
        /// Fetches a SPOT device's records since from, as newline-separated lines of pipe-separated
        /// key=value fields. Points with coordinates go into a new history Route, and the last of
        /// them becomes device.point. Every non-empty record is offered to DeviceData, skipping
        /// RecordIDs already stored. Any exception outside the per-row insert aborts the rest and
        /// is logged, leaving history unchanged.
        /// </summary>
        private static void GetHistoryForDeviceSPOT(Device device, DateTime from, DateTime to)
        {
            // Whole seconds since the Unix epoch, ignoring DateTime.Kind; for example, a from
            // value exactly one day past the epoch gives 86400.
            int epoch_from = (int)(from.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

            string uri = "http://www.tracking-service.example/gprs/spot2/2017_records_braririo_id_timestamp.php?{0}&{1}&{2}";
            object[] args = {
                            "customer_id="+device.customerID.ToString(),
                            "braririo_id="+device.braririoID,
                            "timestamp="+epoch_from.ToString()};
                        
            WebRequest request = WebRequest.Create(PUB.Redirect(string.Format(uri, args)));
            request.Timeout = 10000;
            request.ContentType = "text/html";
            request.Method = "GET";

            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        Console.Out.WriteLine("Error fetching data. Server resturned status code: {0}", response.StatusCode);
                    }
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        String s = reader.ReadToEnd();
                        // Splitting on '\n' alone leaves a trailing '\r' on each line when the
                        // server uses CRLF, which is why batteryState is trimmed below.
                        String[] recs = s.Split('\n');
                        List<Point> historyData = new List<Point>();

                        foreach (String rec in recs)
                        {
                            // Skips blank entries, such as the empty string after a final newline.
                            if (rec.Length > 0)
                            {
                                String[] vals = rec.Split('|');
                                int recordID = 0;
                                String esn = "";
                                String esnName = "";
                                String messageType = "";
                                String messageDetail = "";
                                DateTime timeInGMTSecond = default(DateTime);
                                DateTime timestamp = default(DateTime);
                                double latitude = 0;
                                double longitude = 0;
                                // Records default to acknowledged. Only the alert-like types below
                                // are stored as 0, so they remain pending until AcknowledgeMessage
                                // marks them.
                                int acknowledged = 1;
                                string batteryState = "N/A";
                                double altitude = 0;
                                double speed = 0;
                                double course = 0;
                                

                                foreach (String val in vals)
                                {
                                    // Only the text after the first '=' is kept as the value, so a
                                    // value containing '=' is cut short. A field with no '=' whose
                                    // whole text equals a known key throws
                                    // IndexOutOfRangeException, which aborts the whole fetch.
                                    String[] pairs = val.Split('=');
                                    switch (pairs[0])
                                    {
                                        case "record_id":
                                            recordID = Convert.ToInt32(pairs[1]);
                                            break;
                                        case "esn":
                                            esn = pairs[1];
                                            break;
                                        case "esnName":
                                            esnName = pairs[1];
                                            break;
                                        case "messageType":
                                            messageType = pairs[1];
                                            switch (messageType.ToUpper())
                                            {
                                                case "OK":
                                                case "CUSTOM":
                                                case "HELP":
                                                case "HELPCANCEL":
                                                case "ITEM911":
                                                case "ITEM911CANCEL":
                                                    acknowledged = 0;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        case "messageDetail":
                                            messageDetail = pairs[1];
                                            break;
                                        case "timestamp":
                                            // Parsed with the current culture. If no timestamp
                                            // field arrives, the value stays DateTime.MinValue and
                                            // is stored in that form.
                                            timestamp = Convert.ToDateTime(pairs[1]);
                                            break;
                                        case "timeInGMTSecond":
                                            timeInGMTSecond = new DateTime(1970, 1, 1).AddSeconds(Convert.ToInt32(pairs[1]));
                                            break;
                                        case "latitude":
                                            latitude = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "longitude":
                                            longitude = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "batteryState":
                                            batteryState = pairs[1].TrimEnd(new char[] {'\r','\n'});
                                            if (batteryState == "")
                                            {
                                                batteryState = "N/A";
                                            }
                                            break;
                                    }
                                }
                                // Records with either coordinate exactly 0 are left out of the
                                // Route and do not move device.point. Because each valid record
                                // overwrites device.point, it ends as the last valid record in
                                // response order.
                                if (latitude != 0 && longitude != 0)
                                {
                                    historyData.Add(new Point(timestamp, messageType, messageDetail, batteryState, recordID, longitude, latitude, CoordFormat.LatLon));
                                    device.point = new Point(timestamp, messageType, messageDetail, batteryState, recordID, longitude, latitude, CoordFormat.LatLon);
                                }


                                // SPOT replies carry no altitude, speed or course, so those are
                                // stored as 0, and temperature is always "N/A".
                                Schema.DeviceData row = new Schema.DeviceData
                                {
                                    RecordID = recordID.ToString(),
                                    DeviceID = device.braririoID,
                                    DeviceType = device.type,
                                    Lat = latitude,
                                    Lon = longitude,
                                    Alt = altitude,
                                    Speed = speed,
                                    Course = course,
                                    Timestamp = string.Format("{0:s}", timestamp),
                                    MessageType = messageType,
                                    MessageContent = messageDetail,
                                    Acknowledged = acknowledged,
                                    Battery = batteryState,
                                    Temperature = "N/A"
                                };
                                // A record is inserted only if no DeviceData row of any device has
                                // the same RecordID, so overlapping fetch windows do not duplicate
                                // rows. A record that arrives without record_id is stored as "0",
                                // so only the first such record is ever kept.
                                if (db.Query<Schema.Devices>("select * from DeviceData where RecordID = ?", row.RecordID).Count == 0)
                                {
                                    try
                                    {
                                        // An SQLite failure on one row is swallowed, and the
                                        // remaining records are still processed.
                                        int i = db.Insert(row);
                                        if (i > 0)
                                        {
                                            String m = row.ID.ToString();
                                        }
                                    }
                                    catch (SQLiteException sqlEx)
                                    {
                                        String e = sqlEx.Message;
                                    }
                                }
                            }
                        }
                        // Replaces history even when no record had coordinates, leaving an empty
                        // Route. GetHistoryForDeviceFromDB instead keeps the old history when it
                        // finds nothing.
                        device.history = new Route(historyData);
                    }
                }
            }
            catch (Exception ex)
            {
                PUB.LogError("Could not get data from server.", ex);
            }
        }

        /// <summary>
        /// Same flow as GetHistoryForDeviceSPOT, but against the mobile records endpoint. Field
        /// keys are matched without regard to case, altitude, speed and course are read, and more
        /// message types are stored unacknowledged. The request identifies the device by device.id,
        /// while the stored rows still use braririoID as DeviceID.
        /// </summary>
        private static void GetHistoryForDeviceMOBILE(Device device, DateTime from, DateTime to)
        {
            // Seconds since the Unix epoch, computed exactly as in the SPOT reader.
            int epoch_from = (int)(from.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

            string uri = "http://exchange.records-partner.example/ZalreDor/MXMobileRecords_braririo_id_timestamp.php/?{0}&{1}&{2}";
            object[] args = {
                            "customer_id="+device.customerID.ToString(),
                            "braririo_id="+device.id,
                            "timestamp="+epoch_from.ToString() };

            // Sent after passing through PUB.Redirect, as every request in this class is; the
            // timeout is 10 seconds.
            WebRequest request = WebRequest.Create(PUB.Redirect(string.Format(uri, args)));
            request.Timeout = 10000;
            request.ContentType = "text/html";
            request.Method = "GET";

            try
            {
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        Console.Out.WriteLine("Error fetching data. Server resturned status code: {0}", response.StatusCode);
                    }
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        String s = reader.ReadToEnd();
                        // Lines are split on '\n' only; the trailing '\r' is handled by the
                        // battery trim below.
                        String[] recs = s.Split('\n');
                        List<Point> historyData = new List<Point>();

                        foreach (String rec in recs)
                        {
                            if (rec.Length > 0)
                            {
                                String[] vals = rec.Split('|');
                                int recordID = 0;
                                String esn = "";
                                String esnName = "";
                                String messageType = "";
                                String messageDetail = "";
                                DateTime timeInGMTSecond = default(DateTime);
                                DateTime timestamp = default(DateTime);
                                double latitude = 0;
                                double longitude = 0;
                                int acknowledged = 1;
                                string batteryState = "N/A";
                                double altitude = 0;
                                double speed = 0;
                                double course = 0;

                                foreach (String val in vals)
                                {
                                    String[] pairs = val.Split('=');

                                    // Keys are upper-cased, so "lat", "Lat" and "LAT" all match.
                                    // MESSAGETYPE gives the type, while MESSAGE gives the detail
                                    // text.
                                    switch (pairs[0].ToUpper())
                                    {
                                        case "ID":
                                            recordID = Convert.ToInt32(pairs[1]);
                                            break;
                                        case "MESSAGETYPE":
                                            messageType = pairs[1];
                                            switch (messageType.ToUpper())
                                            {
                                                case "OK":
                                                case "CUSTOM":
                                                case "HELP":
                                                case "HELPCANCEL":
                                                case "ITEM911":
                                                case "ITEM911CANCEL":
                                                // Besides the six SPOT alert types, these
                                                // mobile-specific types are also stored with
                                                // Acknowledged = 0 so that they await
                                                // acknowledgement.
                                                case "SOS":
                                                case "SOS_CANCEL":
                                                case "SOS CANCELLED":
                                                case "EVIDENCE":
                                                case "MSG":
                                                case "MESSAGE":
                                                case "SIGN_IN":
                                                case "CAS_SITE":
                                                    acknowledged = 0;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        case "MESSAGE":
                                            messageDetail = pairs[1];
                                            break;
                                        case "GPSTIMESTAMP":
                                            // GPSTIMESTAMP is parsed with the current culture and
                                            // becomes the stored and displayed time.
                                            timestamp = Convert.ToDateTime(pairs[1]);
                                            break;
                                        case "DEVICETIMESTAMP":
                                            timeInGMTSecond = new DateTime(1970, 1, 1).AddSeconds(Convert.ToInt32(pairs[1]));
                                            break;
                                        case "LAT":
                                            latitude = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "LON":
                                            longitude = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "ALT":
                                            altitude = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "SPEED":
                                            speed = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "COURSE":
                                            course = Convert.ToDouble(pairs[1], System.Globalization.CultureInfo.InvariantCulture);
                                            break;
                                        case "BATTERY":
                                            batteryState = pairs[1].TrimEnd(new char[] { '\r', '\n' });
                                            if (batteryState == "")
                                            {
                                                batteryState = "N/A";
                                            }
                                            break;
                                    }
                                }
                                // As in the SPOT reader, a point with either coordinate exactly 0
                                // is kept out of the Route and does not update device.point.
                                if (latitude != 0 && longitude != 0)
                                {
                                    historyData.Add(new Point(timestamp, messageType, messageDetail, batteryState, recordID, longitude, latitude, CoordFormat.LatLon));
                                    device.point = new Point(timestamp, messageType, messageDetail, batteryState, recordID, longitude, latitude, CoordFormat.LatLon);

                                }
                                // Unlike SPOT rows, these carry the parsed altitude, speed and
                                // course. Each is 0 when its field is missing.
                                Schema.DeviceData row = new Schema.DeviceData
                                {
                                    RecordID = recordID.ToString(),
                                    DeviceID = device.braririoID,
                                    DeviceType = device.type,
                                    Lat = latitude,
                                    Lon = longitude,
                                    Alt = altitude,
                                    Speed = speed,
                                    Course = course,
                                    Timestamp = string.Format("{0:s}", timestamp),
                                    MessageType = messageType,
                                    MessageContent = messageDetail,
                                    Acknowledged = acknowledged,
                                    Battery = batteryState,
                                    Temperature = "N/A"
                                };
                                // Deduplicated by RecordID against all stored rows, as in the SPOT
                                // reader. A missing ID field yields "0", which matches any earlier
                                // record stored without an ID.
                                if (db.Query<Schema.Devices>("select * from DeviceData where RecordID = ?", row.RecordID).Count == 0)
                                {
                                    try
                                    {
                                        int i = db.Insert(row);
                                        if (i > 0)
                                        {
                                            String m = row.ID.ToString();
                                        }
                                    }
                                    catch (SQLiteException sqlEx)
                                    {
                                        String e = sqlEx.Message;
                                    }
                                }
                            }
                        }
                        // Replaces history with whatever was parsed, even an empty Route, once the
                        // whole reply has been read.
                        device.history = new Route(historyData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any request, parse or query failure other than a per-row SQLite insert error
                // ends here. In that case device.history is not replaced.
                PUB.LogError("Could not get data from server.", ex);
            }
        }

    }
}
