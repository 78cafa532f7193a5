/*
 * Creating a Schema makes sure two SQLite databases in the Personal folder have their tables:
 * tracker.db gets Devices and DeviceData, and sarman.db gets PointsOfInterest and Incidents. The
 * nested classes define the tables, and each public property becomes a column named after it.
 * BeaconRecord is declared here, but this class creates no table for it.
 */
using SQLite;
using System;
using System.IO;

namespace ZalreDor.Common
{
    public class Schema
    {
        public Schema()
        {
            // Each CreateTableAsync is waited for, so the tables exist when the constructor returns.
            CreateTrackerDB();
            CreateSARMANDB();
        }
        private void CreateTrackerDB()
        {
            var sqlitePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The true argument tells sqlite-net to store DateTime values as ticks; these tables
            // keep times in string columns, so it does not change them.
            var db = new SQLiteAsyncConnection(Path.Combine(sqlitePath, "tracker.db"), true);

            Console.WriteLine(Path.Combine(sqlitePath, "tracker.db"));
            // CreateTableAsync creates the table when it is missing and otherwise adds any columns
            // the class has gained, keeping existing rows; Wait rethrows a failure wrapped in
            // AggregateException.
            db.CreateTableAsync<Devices>().Wait();
            db.CreateTableAsync<DeviceData>().Wait();
        }
        private void CreateSARMANDB()
        {
            var sqlitePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var db = new SQLiteAsyncConnection(Path.Combine(sqlitePath, "sarman.db"), true);
            db.CreateTableAsync<PointsOfInterest>().Wait();
            db.CreateTableAsync<Incidents>().Wait();
        }
        public class Devices
        {
            /// <summary>
            /// sqlite-net fills ID when a row is inserted, so callers leave it unset on new
            /// objects.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int ID { get; set; }
            public string DeviceID { get; set; }
            public int CustomerID { get; set; }
            public string DeviceType { get; set; }
            public string DeviceName { get; set; }
            public string GroupName { get; set; }
            /// <summary>
            /// LastSeen and the other timestamp fields are strings, so their format and sort order
            /// are set by whoever writes them.
            /// </summary>
            public string LastSeen { get; set; }
            public int LastRecordID { get; set;}
            /// <summary>
            /// sqlite-net stores bool columns as the integers 0 and 1.
            /// </summary>
            public bool Show { get; set; }
            public bool ShowTracks { get; set; }
            public string Icon { get; set; }
            public string IconColour { get; set; }
            public int IconFill { get; set; }
            public string LineColor { get; set; }
            public int LineWidth { get; set; }
            public string LineDashStyle { get; set; }
            public int LineOpacity { get; set; }
            public string ESN { get; set; }
            public string BraririoID { get; set; }
        }
        public class DeviceData
        {
            [PrimaryKey, AutoIncrement]
            public int ID { get; set; }
            public string RecordID { get; set; }
            public string DeviceID { get; set; }
            public string DeviceType { get; set; }
            public double Lat { get; set; }
            public double Lon { get; set; }
            public double Alt { get; set; }
            public double Speed { get; set; }
            public double Course { get; set; }
            public string Timestamp { get; set; }
            public string MessageType { get; set; }
            public string MessageContent { get; set; }
            /// <summary>
            /// Acknowledged is an int, not a bool, so values other than 0 and 1 can be stored.
            /// </summary>
            public int Acknowledged { get; set; }
            public string Battery { get; set; }
            public string Temperature { get; set; }
        }

        public class PointsOfInterest
        {
            [PrimaryKey, AutoIncrement]
            public int ID { get; set; }
            public string Token { get; set; }
            public double Lat { get; set; }
            public double Lon { get; set; }
            public string Name { get; set; }
            public string Note { get; set; }
            public string Timestamp { get; set; }
            public int VPRSIncident { get; set; }
            public int VPRSTypeID { get; set; }
            public string InsertedBy { get; set; }
            public string Address { get; set; }
            public string PostCode { get; set; }
            public string PhoneNumber { get; set; }
            public string EmailAddress { get; set; }
            public string Occupants { get; set; }
            public string ContactName { get; set; }
            public string Device { get; set; }
            public bool Deleted { get; set; }
            public string DeletedTimestamp { get; set; }
        }

        /// <summary>
        /// The local incidents; closing one marks it Closed with the time and the reason.
        /// </summary>
        public class Incidents
        {
            /// <summary>
            /// As in the other tables, SQLite assigns ID on insert and the row keeps it as its key.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int ID { get; set; }
            public string Token { get; set; }
            public string Status { get; set; }
            public string Closed { get; set; }
            public string Reason_Closed { get; set; }
        }

        /// <summary>
        /// Same layout rules as the other table classes, but it only becomes a table if something
        /// calls CreateTable for it.
        /// </summary>
        public class BeaconRecord
        {
            [PrimaryKey, AutoIncrement]
            public int ID { get; set; }
            public double Lat { get; set; }
            public double Lon { get; set; }
            public string Timestamp { get; set; }
            public double Altitude { get; set; }
            public double Speed { get; set; }
            public double Accuracy { get; set; }
            public string msgType { get; set; }
            public string msgContent { get; set; }
            public string Battery { get; set; }
            public bool Deleted { get; set; }
        }
    }
}
