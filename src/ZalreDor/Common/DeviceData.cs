/*
 * Holds one device record: identifiers, a position given as latitude and longitude strings with
 * integer altitude, speed and course, message fields, acknowledgement, battery and temperature
 * readings, and a Point. The no-argument constructor fills every string with empty text, every
 * number with zero, ack with "0" and point with null.
 */
namespace ZalreDor.Common
{
    public class DeviceData : Entity
    {
        public string id;
        public string recordID;
        public string deviceID;
        public string type;
        /// <summary>
        /// Latitude and longitude stay as text; nothing here parses or range-checks them.
        /// </summary>
        public string lat;
        public string lon;
        public int alt;
        public int speed;
        public int course;
        public string timestamp;
        public string msgType;
        public string msgContent;
        public string ack;
        public string battery;
        public string temp;
        public Point point;

        public DeviceData()
        {
            id = "";
            recordID = "";
            deviceID = "";
            type = "";
            lat = "";
            lon = "";
            alt = 0;
            speed = 0;
            course = 0;
            timestamp = "";
            msgType = "";
            msgContent = "";
            // ack is the one string that starts as "0" instead of empty.
            ack = "0";
            battery = "";
            temp = "";
            point = null;
        }
        public DeviceData(string id, string recordID, string deviceID, string type, string lat, string lon, int alt, int speed, int course, string timestamp, string msgType, string msgContent, string ack, string battery, string temp,Point p)
        {
            // Each argument is assigned as given, with no validation, so null strings or a null
            // Point pass straight into the fields.
            this.id = id;
            this.recordID = recordID;
            this.deviceID = deviceID;
            this.type = type;
            this.lat = lat;
            this.lon = lon;
            this.alt = alt;
            this.speed = speed;
            this.course = course;
            this.timestamp = timestamp;
            this.msgType = msgType;
            this.msgContent = msgContent;
            this.ack = ack;
            this.battery = battery;
            this.temp = temp;
            this.point = p;
        }
    }
}
