using System;
using System.Linq;
using System.Timers;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using ZalreDor.Common;

namespace ZalreDor
{
    /// <summary>
    /// The map: the visible, activated maps of the current profile, the entities, the tracked
    /// devices and the user's position. The camera is centred on the user's position when there
    /// is one, else on the first visible map, at the scale that shows that map whole.
    /// </summary>
    public class MapView : View
    {
        /// <summary>Map units per pixel when there is no map to fit.</summary>
        const double DefaultScale = 2.0;

        /// <summary>Redraws the map every few seconds while tracking.</summary>
        public Timer TrackerTimer;

        public MapView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            TrackerTimer = new Timer(5000);
            TrackerTimer.Elapsed += (sender, e) => PostInvalidate();
        }

        Map[] DrawnMaps()
        {
            return PUB.Maps.Where(m => m.Visible && m.Activated && m.IsMapInCurrentMapProfile()).ToArray();
        }

        Camera CreateCamera(Map[] maps)
        {
            Map first = maps.FirstOrDefault();
            double scale = first == null || first.w <= 0 || first.h <= 0
                ? DefaultScale
                : Math.Max(first.w / Width, first.h / Height);
            Point user = PUB.locator != null ? PUB.locator.cur_location : null;
            if (user != null)
                return new Camera(user.x, user.y, Width, Height, scale);
            if (first != null)
                return new Camera(first.cx, first.cy, Width, Height, scale);
            return new Camera(0, 0, Width, Height, scale);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            Map[] maps = DrawnMaps();
            Camera camera = CreateCamera(maps);

            foreach (Map map in maps)
            {
                try
                {
                    Drawing.DrawMap(map, camera, canvas);
                }
                catch (Exception ex)
                {
                    PUB.LogError("Could not draw map " + map.Name, ex);
                }
            }
            Drawing.DrawEntities(PUB.Entities, camera, canvas);
            Drawing.DrawDevices(PUB.TrackerEntities, camera, canvas);
            if (PUB.locator != null)
                PUB.locator.Draw(camera, canvas);
        }
    }
}
