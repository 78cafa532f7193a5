/*
 * A route is a polyline whose length l is recomputed on each read as the sum of its straight
 * segment lengths: (0,0), (3,4), (3,10) gives 5 + 6 = 11, and fewer than two points give 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZalreDor.Common
{
    public class Route : Polyline
    {
        public double l { get { return CalculateLength(); } }

        public Route() : base() { }

        public Route(List<Point> points) : base(points) { }

        public Route(String name, String filename, List<Point> points) : this(points)
        {
            this.name = name;
            this.filename = filename;
        }

        private double CalculateLength()
        {
            double dist = 0d;

            for (int i = 0; i < points.Count - 1; ++i)
            {
                Point A = points[i];
                Point B = points[i + 1];

                dist += Math.Sqrt(Math.Pow(A.x - B.x, 2) + Math.Pow(A.y - B.y, 2));
            }

            return dist;
        }
    }

}
