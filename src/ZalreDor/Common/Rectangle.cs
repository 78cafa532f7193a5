/*
 * Gives an axis-aligned rectangle for overlap and containment tests, and keeps a SQLite backlog of
 * beacon records in records.db under the personal folder. Rectangle keeps its edges l, r, b and t
 * in step with its centre, width and height. BeaconData wraps an entity collection to expose its
 * points, and its static methods manage the backlog. CreateDatabaseTables must run before
 * ClearDatabase, LoadRecordsFromDatabase, MarkRecordForDeletion or DeleteSentRecords, because
 * those use the shared static connection it opens. Sent rows are first flagged Deleted and are
 * removed only when DeleteSentRecords runs.
 */
using SQLite;
using System;
using System.IO;
using System.Collections.Generic;

namespace ZalreDor.Common
{


    /// <summary>
    /// The edges are recomputed only when cx or cy is assigned. Setting w or h alone leaves l, r, b
    /// and t unchanged until a centre is set again.
    /// </summary>
    public class Rectangle {
        public double l;
        public double r;
        public double b;
        public double t;
        private double _cx;
        private double _cy;
        private double _w;
        private double _h;

        public double cx {
            get {
                return this._cx;
            }
            set {
                this._cx = value;
                // Half the width goes on each side of the centre: cx 10 with w 4 gives l 8 and r
                // 12.
                this.l = this._cx - this._w / 2;
                this.r = this._cx + this._w / 2;
            }
        }

        public double cy {
            get {
                return this._cy;
            }
            set {
                this._cy = value;
                this.b = this._cy - this._h / 2;
                this.t = this._cy + this._h / 2;
            }
        }

        public double w {
            get {
                return this._w;
            }
            set {
                this._w = value;
            }
        }

        public double h {
            get {
                return this._h;
            }
            set {
                this._h = value;
            }
        }
        /// <summary>
        /// Width and height are set before the centre so the cx and cy setters place the edges with
        /// the new size. In the reverse order the edges would be built from a size of zero.
        /// </summary>
        public Rectangle(double x, double y, double w, double h) {
            this.w = w;
            this.h = h;
            this.cx = x;
            this.cy = y;
        }

        public bool Collides(Rectangle rect) {
            // The comparisons are strict, so rectangles that only touch still collide: this l 0, r
            // 2 and rect l 2, r 4 gives true. A null argument gives false.
            return rect != null && (!(rect.r < this.l) && !(rect.l > this.r) && !(rect.t < this.b) && !(rect.b > this.t));
        }

        public bool Contains(Rectangle rect) {
            // The bounds are inclusive, so a rectangle contains an identical one. Unlike Collides,
            // a null argument throws.
            return rect.l >= this.l && rect.r <= this.r && rect.b >= this.b && rect.t <= this.t;
        }
    }
    public class BeaconData
    {
        private EntityCollection Entities;

        public static string DBfilename = "records.db";
        public static string DBfolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        /// <summary>
        /// Computed once, when the type initializes, from the two fields above. Assigning
        /// DBfilename or DBfolder later does not change DBpath.
        /// </summary>
        public static string DBpath = Path.Combine(DBfolder, DBfilename);

        /// <summary>
        /// Stays null until CreateDatabaseTables succeeds. It is shared by every static method here
        /// except SaveRecordsToDatabase.
        /// </summary>
        public static SQLite.SQLiteConnection db;

        /// <summary>
        /// This method deletes the database file to prepare for a new download.
        /// </summary>
        internal static void DeleteDB()
        {
            var docPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // The path is built from the literal name, not from DBpath, so it matches the backlog
            // only while DBfilename keeps its default.
            if (File.Exists(Path.Combine(docPath, "records.db")))
            {
                File.Delete(Path.Combine(docPath, "records.db"));
            }
        }

        /// <summary>
        /// Get the points held in the entity collection.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get
            {
                return Entities.GetPoints();
            }
        }


        #region SqLite methods

        public static bool ClearDatabase()
        {
            try
            {
                // Removes every row, flagged or not. Any exception, including one from a null
                // connection, yields false.
                BeaconData.db.Execute("Delete from BeaconRecord");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        //This method is used to create table into database
        public static void CreateDatabaseTables()
        {
            try
            {
                // Find database file and if not present, creates database and create Records table
                db = new SQLiteConnection(BeaconData.DBpath, true);
                db.CreateTable<Schema.BeaconRecord>();
                Log.Write("BeaconRecord database stored in " + DBpath);

            }
            catch (Exception ex)
            {
                // On failure db keeps its previous value, which is null on the first call.
                Log.Write("TraceR: could not open or create the backlog database", ex);
            }
        }

        public static EntityCollection LoadRecordsFromDatabase()
        {
            EntityCollection loadedRecords = new EntityCollection();
            try
            {
                // Rows flagged Deleted are loaded too. If an exception occurs partway through, the
                // records added so far are returned without notice.
                var records = db.Query<Schema.BeaconRecord>("select * from BeaconRecord");

                foreach (Schema.BeaconRecord record in records)
                {
                    loadedRecords.Add(new BeaconRecord(record));
                }
            }
            catch (Exception)
            {
            }
            return loadedRecords;
        }
        
        public static void SaveRecordToBacklog(Entity record)
        {
            EntityCollection records = new EntityCollection();
            records.Add(record);
            SaveRecordsToDatabase(records);
        }

        public static void SaveRecordsToDatabase(EntityCollection records)
        {
            foreach (Entity entity in records)
            {
                // Points and beacon records (by their point) are stored. Subclasses of Point and
                // other entity types are skipped without notice.
                Point point = entity.GetType() == typeof(Point) ? (Point)entity : (entity as BeaconRecord)?.point;
                if (point != null)
                {
                    Schema.BeaconRecord newrecord = new Schema.BeaconRecord
                    {
                        Lat = point.lat,
                        Lon = point.lon,
                        Altitude = point.altitude,
                        Speed = point.speed,
                        Accuracy = point.accuracy,
                        msgType = point.msgType,
                        msgContent = point.msgContent,
                        Timestamp = point.epoch.ToString("0"),
                        Battery = point.battery,
                        Deleted = false
                    };
                    // Each record opens its own connection, separate from db. Exceptions are not
                    // caught, so a failed insert stops the remaining records.
                    using (var connection = new SQLiteConnection(BeaconData.DBpath, true))
                    {
                        connection.Insert(newrecord);
                        Log.Write("TraceR: Record saved for retry: " + newrecord.ID + " | " + newrecord.Lat + " | " + newrecord.Lon + " | " + newrecord.Timestamp);
                    }
                }
            }
        }

        public static bool MarkRecordForDeletion(BeaconRecord record)
        {
            try
            {
                // Every row sharing this timestamp is flagged. Flagged rows stay in the table
                // until DeleteSentRecords runs.
                BeaconData.db.Execute("update BeaconRecord set Deleted=1 where timestamp=?", record.timestamp);
                Log.Write("TraceR: Record Deleted from server after being sent " + record.timestamp);
                return true;
            }
            catch (Exception ex)
            {
                Log.Write("TraceR | MarkRecordForDeletionByTimestamp: Error", ex);
                return false;
            }
        }

        public static bool DeleteSentRecords()
        {
            try
            {
                // Removes only the rows that MarkRecordForDeletion flagged.
                BeaconData.db.Execute("Delete from BeaconRecord where Deleted=1" );
                Log.Write("TraceR: Sent Records purged from backlog");
                return true;
            }
            catch (Exception ex)
            {
                Log.Write("TraceR | DeleteSentRecords: Error", ex);
                return false;
            }
        }

            #endregion

        public BeaconData(EntityCollection entities)
        {
            // Points calls GetPoints on this collection at each access, so its result reflects the
            // collection's current contents.
            Entities = entities;
        }

    }
}
