/*
 * Tests the shared library without the app running: password-based encryption, route length,
 * rectangle edge rules and the two database stores. DatabaseTests gives each test a fresh
 * temporary folder and a new Config. It points the static DBpath fields of both stores at files in
 * that folder, and closes their static connections afterwards. Tables must be created before any
 * POI or record is written, because the constructors below save to the database themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZalreDor.Common;

namespace ZalreDor.Tests
{
    public class RijndaelTests
    {
        [Fact]
        public void DataEncryptedWithAPasswordDecryptsOnlyWithIt()
        {
            byte[] plain = Encoding.UTF8.GetBytes("<Plugin><Key>P-TEST</Key></Plugin>");
            byte[] secret = Rijndael.Encrypt(plain, "first");

            Assert.NotEqual(plain, secret);
            Assert.Equal(plain, Rijndael.Decrypt(secret, "first"));
            // A wrong password gives null rather than throwing or returning scrambled bytes.
            Assert.Null(Rijndael.Decrypt(secret, "second"));
        }
    }

    public class GeometryTests
    {
        [Fact]
        public void RouteLengthSumsItsSegments()
        {
            var route = new Route(new List<Point>
            {
                new Point(0, 0, CoordFormat.EastingNorthing),
                new Point(3, 4, CoordFormat.EastingNorthing),
                new Point(3, 10, CoordFormat.EastingNorthing),
            });

            // The segment from (0,0) to (3,4) is 5 and the segment from (3,4) to (3,10) is 6, so
            // the sum is 11, compared to 6 decimal places. A route with no points has length 0.
            Assert.Equal(11, route.l, 6);
            Assert.Equal(0, new Route().l);
        }

        [Fact]
        public void TouchingEdgesCollideAndAreContained()
        {
            // The arguments act as centre x, centre y, width and height, so this box spans 0 to 10
            // on both axes.
            var box = new Rectangle(5, 5, 10, 10);

            // This neighbour spans 10 to 20, so the two edges meet at x = 10, and touching counts
            // as a collision. Centred at 15.5, it starts at 10.5 and misses.
            Assert.True(box.Collides(new Rectangle(15, 5, 10, 10)));
            Assert.False(box.Collides(new Rectangle(15.5, 5, 10, 10)));
            // A null rectangle never collides.
            Assert.False(box.Collides(null));
            // Width 5 centred at 7.5 spans 5 to 10 and ends on the box's edge, which still counts
            // as contained. Centred at 8, it reaches 10.5 and falls outside.
            Assert.True(box.Contains(new Rectangle(7.5, 5, 5, 10)));
            Assert.False(box.Contains(new Rectangle(8, 5, 5, 10)));
        }
    }

    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so every test gets its own folder and
        /// database files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "zalredor-db-" + Guid.NewGuid().ToString("N"));

        public DatabaseTests()
        {
            Directory.CreateDirectory(folder);
            // The POI constructor reads IncidentType from these settings, so they are replaced
            // before any POI is made.
            PUB.Settings = new Config();
            SARMANData.DBpath = Path.Combine(folder, "sarman.db");
            BeaconData.DBpath = Path.Combine(folder, "records.db");
        }

        public void Dispose()
        {
            // The null-conditional covers a store that the test never opened.
            SARMANData.db?.Close();
            BeaconData.db?.Close();
        }

        [Fact]
        public void PointsOfInterestGetTheNextIdAndVprsName()
        {
            SARMANData.CreateDatabaseTables();
            PUB.Settings.IncidentType = "SARMAN";
            var first = new POI(new Point(-1.5, 53.0), "Base", "note");
            var second = new POI(new Point(-1.6, 53.1), "Car", "");
            // Ids count from 1 in creation order. Loading returns both names without any explicit
            // save, so each constructor writes its own row.
            Assert.Equal(new[] { 1, 2 }, new[] { first.id, second.id });
            Assert.Equal(new[] { "Base", "Car" }, SARMANData.LoadPOIsFromDatabase().Select(e => e.name).OrderBy(n => n));

            // Clearing the database makes the VPRS ids start again at 1.
            SARMANData.ClearDatabase();
            PUB.Settings.IncidentType = "VPRS";
            var vprs1 = new POI(new Point(-1.5, 53.0), "2", "Ann", "1 Road", "AB1 2CD", "0123", "a@b.c", "info", 2);
            var vprs2 = new POI(new Point(-1.5, 53.0), "0", "Bob", "2 Road", "AB1 2CD", "0123", "a@b.c", "", 1);
            // In VPRS mode the name is "VPRS" plus the new id, whatever the second argument holds
            // ("2" or "0").
            Assert.Equal(new[] { "VPRS1", "VPRS2" }, new[] { vprs1.name, vprs2.name });
            Assert.Equal(new[] { 1, 2 }, new[] { vprs1.id, vprs2.id });
        }

        [Fact]
        public void BacklogRecordsAreSavedMarkedAndPurged()
        {
            BeaconData.CreateDatabaseTables();
            // Each report is the same except for the seconds of its fixed timestamp.
            Func<int, Point> report = seconds => new Point("dev", "1234", new DateTime(2026, 1, 1, 0, 0, seconds), "TRACK", "", "80", -1.5, 53.0, 5, 100, 0);
            BeaconData.SaveRecordToBacklog(report(1));
            BeaconData.SaveRecordToBacklog(report(2));

            var backlog = BeaconData.LoadRecordsFromDatabase().Cast<ZalreDor.Common.BeaconRecord>().ToList();
            Assert.Equal(2, backlog.Count);
            Assert.Equal("80", backlog[0].battery);

            // Marking a record leaves it in place, so the count stays at 2. Only DeleteSentRecords
            // removes the marked rows.
            Assert.True(BeaconData.MarkRecordForDeletion(backlog[0]));
            Assert.Equal(2, BeaconData.LoadRecordsFromDatabase().Count);
            Assert.True(BeaconData.DeleteSentRecords());

            var left = BeaconData.LoadRecordsFromDatabase().Cast<ZalreDor.Common.BeaconRecord>().Single();
            // The record that survives is the second one saved, so the records load in save order.
            Assert.Equal(backlog[1].timestamp, left.timestamp);

            // a new record saves itself, time-stamped in Unix seconds
            var record = new ZalreDor.Common.BeaconRecord(report(3), "TRACK", "", "100", "0", "5", "80");
            Assert.True(long.Parse(record.timestamp) > 1700000000);
            // The count goes from 1 back to 2 because the BeaconRecord constructor adds itself to
            // the backlog.
            Assert.Equal(2, BeaconData.LoadRecordsFromDatabase().Count);
        }
    }
}
