namespace ZalreDor.Common
{
    /// <summary>
    /// The part of the map a view shows: a rectangle in map units, with mppx and mppy map units
    /// per pixel. Pixel y grows downward from the top edge t.
    /// </summary>
    public class Camera : Rectangle
    {
        public double mppx;
        public double mppy;

        public Camera(double cx, double cy, int widthPx, int heightPx, double mpp)
            : base(cx, cy, widthPx * mpp, heightPx * mpp)
        {
            mppx = mpp;
            mppy = mpp;
        }

        public void PixelTransform(double x, double y, out float px, out float py)
        {
            px = (float)((x - l) / mppx);
            py = (float)((t - y) / mppy);
        }

        public void DimenTransform(double w, double h, out float pw, out float ph)
        {
            pw = (float)(w / mppx);
            ph = (float)(h / mppy);
        }
    }
}
