using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalreDor.Common
{
    /// <summary>
    /// Base of everything drawn on the map. Drawing data (paints, colours, widths) is attached by
    /// name and read back with GetData, which gives null for a name never attached.
    /// </summary>
    public class Entity
    {
        public enum DataNames { linewidth, linecolor, linepaint, fillpaint, fillcolor }

        public string name = "";
        public string filename = "";
        public bool show = true;
        public Rectangle bounds;

        private readonly Dictionary<DataNames, object> data = new Dictionary<DataNames, object>();

        public Entity()
        {
        }

        protected virtual void CalculateBounds()
        {
        }

        public void AttachData(DataNames key, object value)
        {
            data[key] = value;
        }

        public object GetData(DataNames key)
        {
            object value;
            return data.TryGetValue(key, out value) ? value : null;
        }
    }

    public class EntityCollection : List<Entity>
    {
        public IEnumerable<Point> GetPoints() { return this.OfType<Point>(); }
        public IEnumerable<Route> GetRoutes() { return this.OfType<Route>(); }
        public IEnumerable<Area> GetAreas() { return this.OfType<Area>(); }
        public IEnumerable<CircleGroup> GetCircleGroups() { return this.OfType<CircleGroup>(); }
        public IEnumerable<Circle> GetCircles() { return this.OfType<Circle>(); }
        public IEnumerable<IPP> GetIPPs() { return this.OfType<IPP>(); }
        public IEnumerable<POI> GetPOIs() { return this.OfType<POI>(); }
        public IEnumerable<Device> GetDevices() { return this.OfType<Device>(); }
    }

    /// <summary>
    /// A tracked device (SPOT or MOBILE) with its latest position and its history trail.
    /// </summary>
    public class Device : Entity
    {
        public string id = "";
        public string deviceID = "";
        public int customerID;
        public string type = "";
        public string category = "";
        public int trailWidth;
        public string trailLineType = "";
        public string trailColour = "";
        public int trailOpacity;
        public string braririoID = "";
        public string customerName = "";
        public string img = "";
        public string iconColour = "";
        public int iconFill;
        public bool showTrail;
        public Point point;
        public Route history;
        public DateTime LastSeen;
        public int lastRecordID;
    }

    public class Area : Entity
    {
        public List<Point> points = new List<Point>();
        /// <summary>Where the area's label goes.</summary>
        public Coord c;
    }

    public class Circle : Entity
    {
        public double x, y, r;
    }

    public class CircleGroup : Entity
    {
        public List<Circle> circles = new List<Circle>();
    }

    /// <summary>Initial planning point of a search, with its range rings.</summary>
    public class IPP : Entity
    {
        public Point point;
        public CircleGroup circle_group;
        public string misper;
    }

    public class Cross : Entity
    {
        public Rectangle r1, r2, r3, r4;
    }
}
