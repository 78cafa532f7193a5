/*
 * Defines rectangles for tiles and sub-tiles and reads a binary list of sub-tiles from a file.
 * Both tile types take left, bottom, right and top edges and pass the base Rectangle a centre,
 * width and height instead. SubTileCollection reads the whole file as soon as it is built, so
 * Create is the entry point for callers who want null instead of an exception on a missing or
 * damaged file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZalreDor.Common
{
    public class Tile : Rectangle
    {
        public string name;
        public int i;
        public int len;
        public bool Activated;
        /// <summary>
        /// For l=0, b=0, r=10, t=4 the base gets centre (5, 2), width 10 and height 4.
        /// </summary>
        public Tile(string name, double l, double b, double r, double t, int i, int len)
            : base((l + r) / 2, (t + b) / 2, (r - l), (t - b))
        {
            this.name = name;
            this.i = i;
            this.len = len;
        }
    }

    public class SubTile : Rectangle
    {
        public int p;
        public int len;
        public SubTile(double l, double b, double r, double t, int p, int len)
            : base((l + r) / 2, (t + b) / 2, (r - l), (t - b))
        {
            this.p = p;
            this.len = len;
        }
    }

    public class SubTileCollection : List<SubTile>
    {
        string file;

        public SubTileCollection(string mxtFile)
        {
            this.file = mxtFile;
            Load();
        }

        void Load()
        {
            // Each entry is 40 bytes: four little-endian doubles for the edges, then two Int32
            // values. If the file length is not a multiple of 40, the read ends with an
            // EndOfStreamException.
            byte[] data = File.ReadAllBytes(file);
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            while (reader.BaseStream.Position != reader.BaseStream.Length)
            {
                double l = reader.ReadDouble();
                double b = reader.ReadDouble();
                double r = reader.ReadDouble();
                double t = reader.ReadDouble();
                int p = reader.ReadInt32();
                int len = reader.ReadInt32();
                this.Add(new SubTile(l, b, r, t, p, len));
            }
        }

        public void Reload()
        {
            // Clearing first prevents duplicate entries. If Load then fails, the list keeps the
            // entries that were read before the error.
            this.Clear();
            Load();
        }

        public static SubTileCollection Create(string mxtFile)
        {
            try
            {
                return new SubTileCollection(mxtFile);
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
