/*
 * Wraps an EntityCollection so callers can read its points, routes, areas, circles, IPPs and POIs
 * by kind, and offers static helpers for a SQLite file in the personal folder.
 * CreateDatabaseTables, also reached through DatabaseExists, sets the shared static connection.
 * ClearDatabase, LoadPOIsFromDatabase, CloseIncident and DeletePOI all use that connection, so it
 * must be called first. SavePOIsToDatabase, GetNextPOIID and GetNextVPRSName each open their own
 * connection to the same path. Most failures are caught and logged, or turned into false or a
 * fallback value, rather than thrown.
 */
using System;
using System.Collections.Generic;

using Android.Util;
using static ZalreDor.Common.Schema;
using static ZalreDor.PUB;
using SQLite;
using System.IO;
using Environment = System.Environment;

namespace ZalreDor.Common
{
    public class SARMANData
    {
        public static string DBfilename = "sarman.db";
        public static string DBfolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// Computed once when the type initialises, so assigning DBfilename or DBfolder later does
        /// not change this path.
        /// </summary>
        public static string DBpath = Path.Combine(DBfolder, DBfilename);
        private EntityCollection Entities;
        public string Token;
        public string IncidentType;
        /// <summary>
        /// Stays null until CreateDatabaseTables runs, and each later call to that method replaces
        /// it.
        /// </summary>
        public static SQLiteConnection db;


        public string MISPERText
        {
            get
            {
                // Returned unchanged when the collection holds no IPPs.
                var out_string = "No Data Available.";

                // Only the first IPP counts: its misper text is taken and the loop ends at once.
                foreach (var i in IPPs)
                {
                    out_string = i.misper;
                    break;
                }
                return out_string;
            }
        }

        public IEnumerable<Point> Points
        {
            get { return Entities.GetPoints(); }
        }

        public IEnumerable<Route> Routes
        {
            get { return Entities.GetRoutes(); }
        }

        public IEnumerable<Area> Areas
        {
            get { return Entities.GetAreas(); }
        }

        public IEnumerable<CircleGroup> CircleGroups
        {
            get { return Entities.GetCircleGroups(); }
        }

        public IEnumerable<Circle> Circles
        {
            get { return Entities.GetCircles(); }
        }

        public IEnumerable<IPP> IPPs
        {
            get { return Entities.GetIPPs(); }
        }

        public IEnumerable<POI> POIs
        {
            get { return Entities.GetPOIs(); }
        }

        public SARMANData(EntityCollection entities)
        { Entities = entities; }

        public static bool ClearDatabase()
        {
            try
            {
                // Removes every point of interest whatever its token and leaves the Incidents
                // table alone; any exception, including a null connection, yields false.
                db.Execute("Delete from PointsOfInterest");
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool DatabaseExists()
        {
            // Returns true even when opening or creating the database failed, because
            // CreateDatabaseTables only logs its errors.
            CreateDatabaseTables();
            return true;
        }

        public static void CreateDatabaseTables()
        {
            try
            {
                db = new SQLiteConnection(DBpath);
                db.CreateTable<Schema.PointsOfInterest>();
                db.CreateTable<Schema.Incidents>();
            }
            catch (Exception ex)
            {
                Log.Write("SARMAN: could not open or create the points database", ex);
            }
        }

        public static EntityCollection LoadPOIsFromDatabase()
        {
            var entities = new EntityCollection();

            // Get a list of points of interest saved from the database.
            try
            {
                // A null token is sent as an empty string, so rows saved without a token are
                // always included, and deleted rows are not filtered out here.
                var pois = db.Query<PointsOfInterest>("select * from PointsOfInterest where Token=? or Token=''", Settings.SARMANToken ?? "");
                foreach (var poi in pois)
                {
                    entities.Add(new POI(poi));
                }
            }
            catch (Exception ex)
            {
                Log.Write("SARMAN: could not load the points from the database", ex);
            }

            return entities;
        }


        /// <summary>
        /// Wraps the single entity in a collection so it goes through the same mapping and save
        /// path as a batch.
        /// </summary>
        public static void SavePOIToDatabase(Common.Entity poi)
        {
            var pois = new EntityCollection();
            pois.Add(poi);
            SavePOIsToDatabase(pois);
        }

        public static void SavePOIsToDatabase(EntityCollection pois)
        {
            foreach (var entity in pois)
            {
                // Only entities whose exact type is POI are saved; other entities, and any
                // subclass of POI, are skipped without notice.
                if (entity.GetType() == typeof(POI))
                {
                    var poi = (POI)entity;
                    var db_poi = new PointsOfInterest()
                    {
                        ID = poi.id,
                        VPRSTypeID = poi.VPRSType,
                        VPRSIncident = poi.incidenttype,
                        Token = poi.token,
                        Lat = poi.point.lat,
                        Lon = poi.point.lon,
                        Name = poi.name,
                        Note = poi.note,
                        Timestamp = poi.timestamp,
                        Occupants = poi.occupants,
                        ContactName = poi.contactName,
                        Address = poi.address,
                        PostCode = poi.postcode,
                        PhoneNumber = poi.phone,
                        EmailAddress = poi.email,
                        Deleted = poi.deleted,
                        DeletedTimestamp = poi.deletedtimestamp
                    };

                    using (SQLiteConnection conn = new SQLiteConnection(DBpath))
                    {
                        // A new row is inserted, or the row with the same primary key is replaced,
                        // using a connection opened for this one POI.
                        conn.InsertOrReplace(db_poi);
                    }
                }
            }
        }

        internal static void CloseIncident()
        {
            try
            {
                // Local time stored as text, for example 2024-05-01 14:03:00.
                var dt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Closes every incident row whose token matches the current token; when no token
                // is set, only rows with an empty token match.
                db.Execute("UPDATE Incidents set Status='Closed', Closed=?, Reason_Closed=?  where [token]=?", dt, "Incident Closed by" + PUB.Settings.VPRSUser, PUB.Settings.SARMANToken ?? "");
            }
            catch (Exception ex)
            {
                Log.Write("SARMAN: could not close the incident", ex);
            }
        }

        public static bool DeletePOI(POI poi)
        {
            try
            {
                var dt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The in-memory POI is marked deleted before the update runs, so it stays marked
                // even when the update throws and false is returned.
                poi.deleted = true;
                poi.deletedtimestamp = dt;
                db.Execute("update PointsOfInterest set Deleted=1, DeletedTimestamp=? where ID=?", dt, poi.id);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static int GetNextPOIID()
        {
            using (SQLiteConnection conn = new SQLiteConnection(DBpath))
            {
                try
                {
                    // Both branches read the same ID column and differ only in the name filter, so
                    // if the highest non-VPRS ID is 7 this returns 8; any exception gives 0.
                    if (Settings.IncidentType == "SARMAN")
                    {
                        return conn.ExecuteScalar<int>("select ID from PointsOfInterest where name not like 'VPRS%' order by id desc limit 1") + 1;
                    } else
                        return conn.ExecuteScalar<int>("select ID from PointsOfInterest where name like 'VPRS%' order by id desc limit 1") + 1;
                }
                catch
                {
                    return 0;
                }
            }
        }

        internal static string GetNextVPRSName()
        {
            using (SQLiteConnection conn = new SQLiteConnection(DBpath))
            {
                try
                {
                    // Sorts by the number after the four-letter prefix, so VPRS10 ranks above
                    // VPRS9, and breaks ties with the highest id.
                    var name = conn.ExecuteScalar<string>("select name from PointsOfInterest where name like 'VPRS%' order by cast(substr(name, 5) as integer) desc, id desc limit 1");
                    // For example, VPRS10 gives 10 and then 11; no match or a non-numeric suffix
                    // throws, and the catch then returns VPRS1.
                    var val = Convert.ToInt32(name.Replace("VPRS", "")) + 1;
                    return "VPRS" + val.ToString();
                }
                catch
                {
                    return "VPRS1";
                }
            }
        }
    }
}
