/*
 * Holds one beacon report: a position, message and telemetry values kept as strings, and a deleted
 * flag, with its bounds taken from its point. A new reading goes through the first constructor,
 * which stamps the current UTC time and passes the finished record to
 * BeaconData.SaveRecordToBacklog. A stored Schema.BeaconRecord row goes through the second
 * constructor, which copies the saved values and does not save again.
 */
using System;
using Android.OS;
using SQLite;
using ZalreDor.Common;

namespace ZalreDor.Common
{
    public class BeaconRecord : Entity
    {
        public int id;
        public string msgContent;
        public string msgType;
        public string timestamp;
        public string altitude;
        public string speed;
        public string accuracy;
        public string battery;
        public bool deleted;
        public Point point;

        public BeaconRecord(Point p, string msgType, string msgContent, string alt, string spd, string acc, string batt)
        {
            // Unix time in whole seconds, as digits only.
            timestamp = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString("0");
            this.msgType = msgType;
            this.msgContent = msgContent;
            this.altitude = alt;
            this.speed = spd;
            this.accuracy = acc;
            this.battery = batt;
            this.deleted = false;
            this.point = p;
            // Bounds are set before the save call, so the record is complete when it is handed to
            // the backlog.
            CalculateBounds();
            BeaconData.SaveRecordToBacklog(this);
        }

        public BeaconRecord(Schema.BeaconRecord record)
        {
            this.id = record.ID;
            this.msgType = record.msgType;
            this.msgContent = record.msgContent;
            this.timestamp = record.Timestamp;
            // Stored numeric values are turned back into strings so these fields match the ones
            // the first constructor fills.
            this.altitude = record.Altitude.ToString();
            this.speed = record.Speed.ToString();
            this.accuracy = record.Accuracy.ToString();
            this.battery = record.Battery;
            this.deleted = record.Deleted;
            this.point = new Point(record);
            CalculateBounds();
        }

        protected override void CalculateBounds()
        {
            // The record shares its point's bounds, so the bounds depend on the point being set
            // first.
            bounds = point.bounds;
        }
    }
}
