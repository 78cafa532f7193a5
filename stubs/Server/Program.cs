// Stand-in for every web service the app talks to: the SOAP exchange service (track, POI and sync
// files; the licence server, which always refuses), the tracking service (devices and their
// position records), the beacon service and the download server. It answers on 127.0.0.1 only,
// keeps what is pushed in plain files under its data folder and serves what it holds there.
// Usage: Server.exe PORT DATA-FOLDER
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Server
{
    class Request
    {
        public string Method, Path, RawQuery, Host;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public byte[] Body = new byte[0];

        public string Arg(string key)
        {
            return Query.TryGetValue(key, out var v) ? v : "";
        }
    }

    class Reply
    {
        public int Status;
        public string Type, File, Note = "";
        public byte[] Body;

        public Reply(int status, string type, string body)
        {
            Status = status;
            Type = type;
            Body = Encoding.UTF8.GetBytes(body);
        }
    }

    static class Program
    {
        const string Ns = "https://exchange.mapservice.example";
        static readonly XNamespace X = Ns, Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        // query key of the save-device-details endpoints -> element of the held <Device>
        static readonly Dictionary<string, string> DeviceFields = new Dictionary<string, string>
        {
            { "group", "Category" }, { "name", "TrackerName" }, { "trailwidth", "TrailWidth" }, { "trailtype", "TrailLineType" },
            { "trailcolour", "TrailColour" }, { "trailopacity", "TrailOpacity" }, { "colour", "TRACKER_COLOUR" }, { "fill", "TRACKER_FILL" }
        };
        static string Data;
        static int Port;

        static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out Port))
            {
                Console.Error.WriteLine("usage: Server.exe PORT DATA-FOLDER");
                return 2;
            }
            Data = Path.GetFullPath(args[1]);
            foreach (string dir in new[] { "gpx", "sarman", "sync", "download/outbox", "tracking/SPOT", "tracking/MOBILE", "beacon" })
            {
                Directory.CreateDirectory(Path.Combine(Data, dir));
            }
            // A plain socket rather than HttpListener: Mono's HttpListener refuses (400) a Host header
            // that its prefix does not name, and the beacon client sends a Host of its own.
            var listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + Port + "/, data in " + Data);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("connection dropped: " + e.Message);
                    }
                }
            }
        }

        // One request a connection (the reply says Connection: close).
        static void Serve(NetworkStream stream)
        {
            // Only a Content-Length body is read. A chunked body, which an HTTP/1.1 server must
            // accept, is taken as empty by this stub.
            stream.ReadTimeout = stream.WriteTimeout = 10000;
            var head = new StringBuilder();
            while (head.Length < 4 || head.ToString(head.Length - 4, 4) != "\r\n\r\n")
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return;
                }
                head.Append((char)b);
            }
            string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] first = lines[0].Split(' ');
            var req = new Request { Method = first[0] };
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                req.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            req.Host = req.Headers.TryGetValue("Host", out var host) ? host : "127.0.0.1:" + Port;
            int q = first[1].IndexOf('?');
            req.Path = Uri.UnescapeDataString(q < 0 ? first[1] : first[1].Substring(0, q));
            req.RawQuery = q < 0 ? "" : first[1].Substring(q + 1);
            foreach (string pair in req.RawQuery.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                req.Query[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
            }
            if (req.Headers.TryGetValue("Content-Length", out var length))
            {
                if (req.Headers.TryGetValue("Expect", out var expect) && expect.ToLower() == "100-continue")
                {
                    Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                }
                req.Body = new byte[int.Parse(length)];
                for (int read = 0, n; read < req.Body.Length; read += n)
                {
                    if ((n = stream.Read(req.Body, read, req.Body.Length - read)) == 0)
                    {
                        return;
                    }
                }
            }

            Reply reply = Handle(req);
            long size = reply.File != null ? new FileInfo(reply.File).Length : reply.Body.Length;
            string reason = reply.Status == 200 ? "OK" : reply.Status == 403 ? "Forbidden" : reply.Status == 404 ? "Not Found"
                : reply.Status == 500 ? "Internal Server Error" : "Bad Request";
            Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 " + reply.Status + " " + reason + "\r\nContent-Type: " + reply.Type
                + "\r\nContent-Length: " + size + "\r\nConnection: close\r\n\r\n"));
            if (reply.File != null)
            {
                using (FileStream file = File.OpenRead(reply.File))
                {
                    file.CopyTo(stream);
                }
            }
            else
            {
                Write(stream, reply.Body);
            }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + req.Method + " " + first[1] + " -> " + reply.Status + (reply.Note.Length > 0 ? " " + reply.Note : ""));
        }

        static Reply Handle(Request req)
        {
            try
            {
                switch (req.Path.TrimEnd('/'))
                {
                    case "/WelvoRioExchangeService/WelvoRioExchangeService.asmx":
                        return Exchange(req);
                    case "/Devices.asmx/Get":
                        return Devices(req.Arg("username"), req.Arg("password"));
                    case "/gprs/spot2/2017_records_braririo_id_timestamp.php":
                        return History("SPOT", req.Arg("braririo_id"), long.Parse(req.Arg("timestamp")));
                    case "/ZalreDor/MXMobileRecords_braririo_id_timestamp.php":
                        return History("MOBILE", req.Arg("braririo_id"), long.Parse(req.Arg("timestamp")));
                    case "/gprs/spot2/0004_records_device_id_braririo_id.php":
                        Dictionary<string, string> last = Records("SPOT", req.Arg("braririo_id")).OrderBy(r => Time(r)).LastOrDefault();
                        return Text(200, last == null ? "" : "latitude=" + Get(last, "lat", "0") + "|longitude=" + Get(last, "lon", "0"));
                    case "/gprs/spot2/2017_save_device_details.php":
                        return SaveDevice("SPOT", req.Arg("braririo_id"), req);
                    case "/gprs/spot2/SaveMobileDeviceDetails.php":
                        return SaveDevice("MOBILE", req.Arg("deviceid"), req);
                    case "/MXBeacon/MXBeaconLocation.php":
                        return Beacon(req);
                    default:
                        string file = Under("download", req.Path.TrimStart('/'));
                        if (req.Method != "GET" || !File.Exists(file))
                        {
                            return Text(404, "not found");
                        }
                        return new Reply(200, "application/octet-stream", "") { File = file };
                }
            }
            catch (Exception e)
            {
                return Text(400, e.Message);
            }
        }

        // ---- the SOAP exchange service (document/literal, wrapped) ----

        static Reply Exchange(Request req)
        {
            string op = "";
            try
            {
                XElement call = XDocument.Parse(Encoding.UTF8.GetString(req.Body)).Root.Element(Soap + "Body").Elements().First();
                op = call.Name.LocalName;
                req.Headers.TryGetValue("SOAPAction", out var action);
                if (call.Name.Namespace != X || action?.Trim('"') != Ns + "/" + op)
                {
                    throw new Exception("the SOAPAction and the body do not name the same operation of " + Ns);
                }
                Func<string, string> arg = name => (string)call.Element(X + name) ?? throw new Exception("missing " + name);
                switch (op)
                {
                    case "PushGpx":
                        Save(Under("gpx", arg("deviceid"), FileName(arg("gpxfilename"))), Convert.FromBase64String(arg("gpxdata")));
                        return Answer(op, true, ("error", ""));
                    case "PushSARMANGpx":
                        // the token may name a subfolder: "<token>\Tracks"
                        Save(Under("sarman", arg("token").Replace('\\', '/'), FileName(arg("gpxfilename"))), Convert.FromBase64String(arg("gpxdata")));
                        return Answer(op, true, ("error", ""));
                    case "GetGpxList":
                        string device = arg("deviceid");
                        XElement[] items = Outbox(device).Select(f => new XElement(X + "gpxitem", new XElement(X + "id", GpxId(f)),
                            new XElement(X + "path", "http://" + req.Host + "/outbox/" + Uri.EscapeDataString(device) + "/" + Uri.EscapeDataString(Path.GetFileName(f))))).ToArray();
                        return Answer(op, true, ("error", ""), ("gpxlist", items));
                    case "DeleteGpx":
                        int id = XmlConvert.ToInt32(arg("gpxid"));
                        foreach (string f in Outbox(arg("deviceid")).Where(f => GpxId(f) == id))
                        {
                            File.Delete(f);
                        }
                        return Answer(op, null);
                    case "PullSyncFile":
                        string sync = Under("sync", arg("deviceid") + ".sync");
                        if (!File.Exists(sync))
                        {
                            return Answer(op, false, ("error", "No sync file is held for device " + arg("deviceid") + "."));
                        }
                        return Answer(op, true, ("error", ""), ("data", File.ReadAllBytes(sync)));
                    case "SetSyncFilesFlag":
                        Save(Under("sync", arg("deviceid") + ".flag"), Encoding.UTF8.GetBytes(XmlConvert.ToBoolean(arg("value")) ? "true" : "false"));
                        return Answer(op, true, ("error", ""));
                    case "Activate":
                    case "ActivateWithVersion":
                        return Answer(op, null, ("status", 1), ("error", "Activation refused: this licence server grants no licences."));
                    default:
                        throw new Exception("the operation " + op + " is not served here");
                }
            }
            catch (Exception e)
            {
                return Envelope(500, new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", e.Message)), (op + " fault: " + e.Message).Trim());
            }
        }

        // <OpResponse> with <OpResult> (left out when null) and then the ref/out parameters.
        static Reply Answer(string op, object result, params (string Name, object Value)[] outs)
        {
            var parts = new[] { (Name: op + "Result", Value: result) }.Concat(outs).Where(p => p.Value != null);
            return Envelope(200, new XElement(X + op + "Response", parts.Select(p => new XElement(X + p.Name, p.Value is byte[] bytes ? Convert.ToBase64String(bytes) : p.Value))), op);
        }

        static Reply Envelope(int status, XElement content, string note)
        {
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content));
            return new Reply(status, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting)) { Note = note };
        }

        // The .gpx files waiting for a device; the download service serves them at /outbox/<deviceid>/<name>.
        static IEnumerable<string> Outbox(string device)
        {
            string dir = Under("download", "outbox", device);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.gpx").OrderBy(f => f) : Enumerable.Empty<string>();
        }

        // A file's id is a hash of its name, so it stays the same from one list to the next.
        static int GpxId(string file)
        {
            return Path.GetFileName(file).Aggregate(17, (h, c) => h * 31 + c) & 0x7fffffff;
        }

        // ---- the tracking service ----

        static Reply Devices(string username, string password)
        {
            string file = Under("tracking", username + ".xml");
            XElement account = File.Exists(file) ? XDocument.Load(file).Root : null;
            if (account == null || (string)account.Attribute("password") != password)
            {
                return new Reply(403, "text/xml; charset=utf-8", "<Error>Invalid username or password.</Error>");
            }
            return new Reply(200, "text/xml; charset=utf-8", new XElement("Devices", account.Elements("Device")).ToString());
        }

        static Reply SaveDevice(string type, string id, Request req)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(Data, "tracking"), "*.xml"))
            {
                XDocument doc = XDocument.Load(file);
                XElement device = doc.Root.Elements("Device").FirstOrDefault(d => (string)d.Element("DeviceServerID") == id && (string)d.Element("DeviceType") == type);
                if (device != null)
                {
                    foreach (var field in DeviceFields.Where(f => req.Query.ContainsKey(f.Key)))
                    {
                        string value = req.Query[field.Key];
                        device.SetElementValue(field.Value, field.Key == "fill" ? (value == "1" ? "true" : "false") : value);
                    }
                    doc.Save(file);
                    return Text(200, "OK");
                }
            }
            return Text(404, "no " + type + " device " + id);
        }

        // Records after the given epoch time, in the form each of the app's parsers reads.
        static Reply History(string type, string id, long after)
        {
            var lines = Records(type, id).Where(r => Time(r) > after).Select(r =>
            {
                string time = Time(r).ToString(), iso = DateTimeOffset.FromUnixTimeSeconds(Time(r)).UtcDateTime.ToString("s");
                return type == "SPOT"
                    ? "record_id=" + Get(r, "id", "0") + "|esn=" + id + "|esnName=" + Get(r, "name", "") + "|messageType=" + Get(r, "type", "")
                        + "|messageDetail=" + Get(r, "msg", "") + "|timestamp=" + iso + "|timeInGMTSecond=" + time + "|latitude=" + Get(r, "lat", "0")
                        + "|longitude=" + Get(r, "lon", "0") + "|batteryState=" + Get(r, "battery", "")
                    : "ID=" + Get(r, "id", "0") + "|MESSAGETYPE=" + Get(r, "type", "") + "|MESSAGE=" + Get(r, "msg", "") + "|GPSTIMESTAMP=" + iso
                        + "|DEVICETIMESTAMP=" + time + "|LAT=" + Get(r, "lat", "0") + "|LON=" + Get(r, "lon", "0") + "|ALT=" + Get(r, "alt", "0")
                        + "|SPEED=" + Get(r, "speed", "0") + "|COURSE=" + Get(r, "course", "0") + "|BATTERY=" + Get(r, "battery", "");
            });
            return Text(200, string.Join("\n", lines));
        }

        // tracking/<type>/<id>.txt: one record a line, key=value pairs joined by '|'
        static IEnumerable<Dictionary<string, string>> Records(string type, string id)
        {
            string file = Under("tracking", type, id + ".txt");
            return !File.Exists(file) ? Enumerable.Empty<Dictionary<string, string>>() : File.ReadAllLines(file).Where(l => l.Contains("="))
                .Select(l => l.Split('|').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim()));
        }

        static long Time(Dictionary<string, string> record)
        {
            return long.Parse(Get(record, "time", "0"));
        }

        static string Get(Dictionary<string, string> record, string key, string missing)
        {
            return record.TryGetValue(key, out var v) ? v : missing;
        }

        // ---- the beacon service: keeps each report, and adds it to the device's MOBILE records ----

        static Reply Beacon(Request req)
        {
            string device = req.Arg("device");
            long time = long.Parse(req.Arg("time"));
            File.AppendAllText(Under("beacon", device + ".txt"), req.RawQuery + "\n");
            int next = 1 + Directory.GetFiles(Path.Combine(Data, "tracking"), "*.txt", SearchOption.AllDirectories)
                .SelectMany(f => Records(Path.GetFileName(Path.GetDirectoryName(f)), Path.GetFileNameWithoutExtension(f)))
                .Select(r => int.Parse(Get(r, "id", "0"))).DefaultIfEmpty(0).Max();
            Func<string, string> clean = key => req.Arg(key).Replace('|', ' ').Replace('\r', ' ').Replace('\n', ' ');
            File.AppendAllText(Under("tracking", "MOBILE", device + ".txt"), "id=" + next + "|time=" + time + "|lat=" + clean("lat") + "|lon=" + clean("lng")
                + "|alt=" + clean("alt") + "|speed=" + clean("speed") + "|type=" + clean("type") + "|msg=" + clean("msg") + "|battery=" + clean("batt") + "\n");
            return Text(200, "OK");
        }

        // ---- helpers ----

        // A path under the data folder; names that would lead out of it are refused.
        static string Under(params string[] parts)
        {
            string path = Path.GetFullPath(Path.Combine(new[] { Data }.Concat(parts).ToArray()));
            if (parts.Any(p => p.Length == 0) || !path.StartsWith(Data + Path.DirectorySeparatorChar))
            {
                throw new Exception("bad name: " + string.Join("/", parts));
            }
            return path;
        }

        // The callers may send a full local path as the file name: keep the name only.
        static string FileName(string name)
        {
            return name.Substring(name.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }

        static void Save(string path, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        static Reply Text(int status, string body)
        {
            return new Reply(status, "text/plain; charset=utf-8", body);
        }

        static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
