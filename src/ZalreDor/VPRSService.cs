/*
 * A once-a-second timer counts down a configured number of minutes and then calls SendVPRSData.
 * SendVPRSData checks connectivity, that there are POIs and that the incident type is "VPRS", then
 * calls PushVPRSFileToServer. That method builds a GPX 1.1 document from the SARMAN data's POIs,
 * writes it to a per-device file and, when a SARMAN token is set, uploads the bytes through the
 * exchange service. Results are shown as toasts posted to the main looper, and build or upload
 * errors are logged and returned as false. The constructor only configures the timer; counting
 * begins once VPRSSyncTimer.Start is called.
 */
using System;
using System.Linq;
using System.Timers;
using Android.Content;
using Android.OS;
using Android.Widget;
using static Android.Widget.Toast;
using System.IO;
using static Android.Graphics.Paint;
using Environment = Android.OS.Environment;
using Activation = ZalreDor.Common.Activation;
using ZalreDor.exchange;
using ZalreDor.Common;
using System.Xml;

namespace ZalreDor
{
    public class VPRSService
    {
        static Android.Graphics.Paint RouteColor;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not on the Android UI
        /// thread.
        /// </summary>
        public Timer VPRSSyncTimer;

        /// <summary>
        /// Seconds left before the next send; the timer callback lowers it by one per tick and
        /// resets it from TimerSecondsDefault after each send.
        /// </summary>
        public int TimerSeconds;
        //We check every second to see if the timer has expired
        int TimerInterval = 1000;
        //We want to see if the POI should be uploaded every X minutes
        public int TimerSecondsDefault = PUB.Settings.VPRSSyncMinutes * 60;

        public VPRSService(Context context)
        {
            VPRSSyncTimer = new Timer();
            // One tick per second, so VPRSSyncMinutes of 5 gives a default of 300 and 300 ticks
            // before the first send.
            VPRSSyncTimer.Interval = TimerInterval;
            VPRSSyncTimer.Elapsed += VPRSSyncTimer_Elapsed;
            // TimerSecondsDefault is read from settings when the instance is created, so later
            // changes to VPRSSyncMinutes do not reach this instance unless the field is
            // reassigned.
            TimerSeconds = TimerSecondsDefault;
        }

        private void VPRSSyncTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The guard keeps the count from going below zero; a default of 0 skips the decrement
            // and sends on every tick.
            if (TimerSeconds > 0)
            {
                TimerSeconds = TimerSeconds - 1;
            }
            if (TimerSeconds <= 0)
            {
                // Stopping first keeps further ticks from firing, possibly on other threads, while
                // a slow upload is running.
                VPRSSyncTimer.Stop();

                SendVPRSData();

                //Start Again
                TimerSeconds = TimerSecondsDefault;
                // Restarting after the reset starts a full new countdown from the moment the send
                // finishes.
                VPRSSyncTimer.Start();
            }
        }

        /// <summary>
        /// Sends any new VPRS Data And Full file of Tactical Mapping Points
        /// </summary>
        public void SendVPRSData()
        {
            // Without a connection a toast is shown; with a connection but no POIs or another
            // incident type, nothing is sent or shown.
            if (PUB.CheckForInternetConnection())
            {
                if (PUB.Entities.GetPOIs().Count() > 0 && PUB.Settings.IncidentType == "VPRS")
                {
                    if (!PushVPRSFileToServer())
                    {
                        // Toasts must be created on the UI thread, and this method runs on the
                        // timer's thread, so the work is posted to the main looper.
                        new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(delegate ()
                        {
                            MakeText(Android.App.Application.Context, "Failed to send your VPRS Points, data will be stored until reconnection.", ToastLength.Long).Show();
                        }));
                    }
                    else
                    {
                        new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(delegate ()
                        {
                            MakeText(Android.App.Application.Context, "VPRS Points synchronised.", ToastLength.Long).Show();
                        }));
                    }
                }
            }
            else
            {
                new Handler(Looper.MainLooper).Post(new Java.Lang.Runnable(delegate ()
    {
        MakeText(Android.App.Application.Context, "Unable to send VPRS points, please check your internet settings.", ToastLength.Long).Show();
    }));
            }

        }

        /// <summary>
        /// Adds the current points to an export file
        /// </summary>
        /// <returns>Returns true when the GPX file of the POIs was written and sent</returns>
        public static Boolean PushVPRSFileToServer()
        {
            // This call sits outside the try block, so an exception from it reaches the caller
            // instead of being logged here.
            WelvoRioExchangeService MXTMService = PUB.ExchangeService();
            // The name depends only on the device name, so each run overwrites the same
            // inbound_<device>.gpx file in the user data folder.
            string LocalReturnFilename = PUB.Settings.UserDataFolder + "/inbound_" + Activation.ActDeviceName + ".gpx";
            try
            {
                // The POIs exported here come from GetSARMANData, not from the Entities.GetPOIs
                // collection checked in SendVPRSData.
                SARMANData data = PUB.GetSARMANData();
                //Delete before trying
                if (File.Exists(LocalReturnFilename))
                {
                    // Removing the previous export first means that if building fails, no stale
                    // file from an earlier run remains.
                    File.Delete(LocalReturnFilename);
                }
                //Create GPX
                XmlDocument xdoc = new XmlDocument();
                XmlDeclaration xDeclare = xdoc.CreateXmlDeclaration("1.0", "UTF-8", "no");
                xdoc.AppendChild(xDeclare);
                // The root is created here but appended only after the declaration, because the
                // XML declaration must be the document's first node.
                XmlElement GPX = GetGpxElement(xdoc);

                XmlElement metaData = GetMetaData(xdoc);

                xdoc.AppendChild(GPX);
                GPX.AppendChild(metaData);
                //Add POIs
                foreach (ZalreDor.Common.POI POI in data.POIs)
                {
                    XmlElement bap = xdoc.CreateElement("bap");
                    // Invariant culture makes the decimal separator a '.' regardless of the device
                    // locale, as GPX coordinates require.
                    bap.SetAttribute("lat", POI.point.lat.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    bap.SetAttribute("lon", POI.point.lon.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    XmlElement time = xdoc.CreateElement("time");
                    // The timestamp is parsed with Convert.ToDateTime and written without a zone
                    // offset.
                    time.InnerText = Convert.ToDateTime(POI.timestamp).ToString("yyyy-MM-ddTHH:mm:ss");
                    bap.AppendChild(time);

                    XmlElement id = xdoc.CreateElement("id");
                    id.InnerText = POI.id.ToString();
                    bap.AppendChild(id);

                    XmlElement name = xdoc.CreateElement("name");
                    name.InnerText = POI.name;
                    bap.AppendChild(name);

                    XmlElement desc = xdoc.CreateElement("desc");
                    desc.InnerText = POI.note;
                    bap.AppendChild(desc);

                    XmlElement sym = xdoc.CreateElement("sym");
                    // The type maps to an icon: 2 gives yellow.png, 3 gives green.png, and any
                    // other value, such as 1, gives red.png.
                    sym.InnerText = (POI.VPRSType == 2) ? "yellow.png" : (POI.VPRSType == 3) ? "green.png" : "red.png";
                    bap.AppendChild(sym);

                    //VPRS Extensions

                    XmlElement type = xdoc.CreateElement("type");
                    type.InnerText = POI.VPRSType.ToString();
                    bap.AppendChild(type);

                    XmlElement deleted = xdoc.CreateElement("deleted");
                    // bool.ToString gives "True" or "False", and lowercasing turns it into the XML
                    // boolean form "true" or "false".
                    deleted.InnerText = POI.deleted.ToString().ToLower();
                    bap.AppendChild(deleted);

                    // A deletion time is written only for deleted points, so readers must treat
                    // timeDeleted as optional.
                    if (POI.deleted)
                    {
                        XmlElement TimeDeleted = xdoc.CreateElement("timeDeleted");
                        TimeDeleted.InnerText = Convert.ToDateTime(POI.deletedtimestamp).ToString("yyyy-MM-ddTHH:mm:ss");
                        bap.AppendChild(TimeDeleted);
                    }

                    XmlElement occupants = xdoc.CreateElement("occupants");
                    occupants.InnerText = POI.occupants;
                    bap.AppendChild(occupants);

                    XmlElement contactName = xdoc.CreateElement("contactName");
                    contactName.InnerText = POI.contactName;
                    bap.AppendChild(contactName);

                    XmlElement address = xdoc.CreateElement("address");
                    address.InnerText = POI.address;
                    bap.AppendChild(address);

                    XmlElement postCode = xdoc.CreateElement("postCode");
                    postCode.InnerText = POI.postcode;
                    bap.AppendChild(postCode);

                    XmlElement emailAddress = xdoc.CreateElement("emailAddress");
                    emailAddress.InnerText = POI.email;
                    bap.AppendChild(emailAddress);

                    XmlElement phoneNumber = xdoc.CreateElement("phoneNumber");
                    phoneNumber.InnerText = POI.phone;
                    bap.AppendChild(phoneNumber);

                    XmlElement insertedBy = xdoc.CreateElement("insertedBy");
                    // Every point is stamped with the current settings user, not with whoever
                    // created that POI.
                    insertedBy.InnerText = PUB.Settings.VPRSUser;
                    bap.AppendChild(insertedBy);

                    GPX.AppendChild(bap);
                }
                // File.WriteAllText writes UTF-8 without a byte order mark, which matches the
                // UTF-8 declaration.
                File.WriteAllText(LocalReturnFilename, xdoc.InnerXml);

                // With an empty token the file is only written locally, and the method still
                // returns true.
                if (PUB.Settings.SARMANToken != "")
                {
                    byte[] file = File.ReadAllBytes(LocalReturnFilename);
                    string resultMessage = "";
                    if (!MXTMService.PushSARMANGpx(Activation.ActEmail, Activation.ActPassword, PUB.Settings.SARMANToken, "SARMAN", LocalReturnFilename, file, ref resultMessage))
                    {
                        // Throwing sends the service's message into the catch block, where it is
                        // logged and the method returns false.
                        throw new Exception(resultMessage);
                    }
                }
                return true;

            }
            catch (Exception ex)
            {
                PUB.LogError("Could not upload VPRS POIs to the server.", ex);
                return false;
            }
        }
        /// <summary>
        /// Builds the unattached gpx root with schema namespace declarations, version 1.1 and a
        /// creator string; the caller appends it to the document.
        /// </summary>
        private static XmlElement GetGpxElement(XmlDocument xdoc)
        {
            XmlElement gpx = xdoc.CreateElement("gpx");

            Action<string, string> addAttribute = (name, value) =>
            {
                var att = xdoc.CreateAttribute(name);
                att.Value = value;
                gpx.Attributes.Append(att);
            };
            addAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            addAttribute("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
            addAttribute("version", "1.1");
            addAttribute("creator", "Created with MX VPRS Mobile");
            addAttribute("xmlns", "http://www.topografix.com/GPX/1/1");
            return gpx;
        }
        /// <summary>
        /// Builds the metadata block with desc, link and time in the order the GPX 1.1 metadata
        /// schema expects; this creation time is UTC, while POI times keep whatever zone they were
        /// parsed with.
        /// </summary>
        private static XmlElement GetMetaData(XmlDocument xdoc)
        {
            XmlElement metaData = xdoc.CreateElement("metadata");
            XmlElement desc = xdoc.CreateElement("desc");
            desc.InnerText = "Created with VPRS";
            XmlElement link = xdoc.CreateElement("link");
            XmlAttribute attr = xdoc.CreateAttribute("href");
            attr.Value = "http://www.mapping-vendor.example";
            XmlElement linkText = xdoc.CreateElement("text");
            linkText.InnerText = "Example Mapping Ltd";


            XmlElement time = xdoc.CreateElement("time");
            time.InnerText = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");

            link.Attributes.Append(attr);
            link.AppendChild(linkText);

            metaData.AppendChild(desc);
            metaData.AppendChild(link);
            metaData.AppendChild(time);
            return metaData;
        }
    }
}
