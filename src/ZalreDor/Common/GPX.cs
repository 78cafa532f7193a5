/*
 * Writes a route as a GPX 1.1 document holding one track with one segment, one trkpt per route
 * point in order. It also deletes a route's file and its entry in the entity collection. Both
 * build the same path from folder and route.filename, so a route must be deleted with the folder
 * it was saved in.
 */
using System.Globalization;
using System.IO;
using System.Xml;

namespace ZalreDor.Common
{
    /// <summary>
    /// Routes are kept as GPX 1.1 track files, &lt;folder&gt;/&lt;route.filename&gt;.gpx.
    /// </summary>
    public static class GPX
    {
        public const string Namespace = "http://www.topografix.com/GPX/1/1";

        public static void SaveRoute(Route route, string folder)
        {
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(folder);
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter w = XmlWriter.Create(Path.Combine(folder, route.filename + ".gpx"), settings))
            {
                w.WriteStartElement("gpx", Namespace);
                w.WriteAttributeString("version", "1.1");
                w.WriteAttributeString("creator", "ZalreDor");
                w.WriteStartElement("trk", Namespace);
                w.WriteElementString("name", Namespace, route.name);
                w.WriteStartElement("trkseg", Namespace);
                foreach (Point p in route.points)
                {
                    w.WriteStartElement("trkpt", Namespace);
                    // The round-trip format with the invariant culture keeps full precision and a
                    // '.' decimal point whatever the device's locale.
                    w.WriteAttributeString("lat", p.lat.ToString("R", CultureInfo.InvariantCulture));
                    w.WriteAttributeString("lon", p.lon.ToString("R", CultureInfo.InvariantCulture));
                    w.WriteElementString("ele", Namespace, p.altitude.ToString("R", CultureInfo.InvariantCulture));
                    // The time is converted to UTC before the Z suffix is added.
                    w.WriteElementString("time", Namespace, p.time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                    w.WriteEndElement();
                }
                // WriteEndDocument closes the elements still open: trkseg, trk and gpx.
                w.WriteEndDocument();
            }
        }

        public static void DeleteRoute(Route route, string folder, EntityCollection entities)
        {
            string file = Path.Combine(folder, route.filename + ".gpx");
            if (File.Exists(file))
                File.Delete(file);
            // The route leaves the collection even when no file existed.
            entities.Remove(route);
        }
    }
}
