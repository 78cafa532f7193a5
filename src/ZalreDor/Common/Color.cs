using System;
using System.Globalization;

namespace ZalreDor.Common
{
    /// <summary>
    /// An RGBA colour with channels 0 to 255. From text, the colour is "#RRGGBB" or "r|g|b" and
    /// the opacity a percentage (100 opaque, 0 transparent).
    /// </summary>
    public class Color
    {
        public int r, g, b, a;

        public Color(int r, int g, int b, int a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(string colour, int opacity)
        {
            if (colour.StartsWith("#"))
            {
                r = int.Parse(colour.Substring(1, 2), NumberStyles.HexNumber);
                g = int.Parse(colour.Substring(3, 2), NumberStyles.HexNumber);
                b = int.Parse(colour.Substring(5, 2), NumberStyles.HexNumber);
            }
            else
            {
                string[] parts = colour.Split('|');
                r = Convert.ToInt32(parts[0]);
                g = Convert.ToInt32(parts[1]);
                b = Convert.ToInt32(parts[2]);
            }
            a = Math.Max(0, Math.Min(255, opacity * 255 / 100));
        }

        public Color(string colour, string opacity)
            : this(colour, Convert.ToInt32(opacity))
        {
        }
    }

    public static class ColorUtils
    {
        /// <summary>
        /// "#RRGGBB" of a named colour such as "Red" or "DarkGreen"; throws on an unknown name.
        /// </summary>
        public static string GetColorHexFromName(string name)
        {
            System.Drawing.Color c = System.Drawing.Color.FromName(name);
            if (!c.IsKnownColor)
                throw new ArgumentException("Unknown colour name: " + name);
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }
    }
}
