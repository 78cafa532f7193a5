/*
 * Draws map entities and tiled map imagery onto an Android Canvas, using a Common.Camera to turn
 * world coordinates into pixels and to skip anything outside its view. The collection-level
 * methods walk an entity list and pass each item to a per-type drawer. Each drawer checks the show
 * flag and the camera's Collides test, then transforms coordinates, resolves paints, draws the
 * shape and adds a text label through DrawLabel. Paints come first from the entity's attached
 * data, then from its stored width and colour data, then from fixed defaults, and every generated
 * paint is attached back under the data name the drawers read first. DrawMXSMap reads compressed
 * tile images straight from files by byte offset.
 */
using Android.Graphics;
using System;
using System.IO;

namespace ZalreDor
{
    /// <summary>
    /// Holds only static members, so the two label paints below are shared by every call in the
    /// process.
    /// </summary>
    class Drawing
    {
        /// <summary>
        /// Created lazily by whichever of DrawLabel or DrawPOIOccupantsLabel runs first, so its
        /// typeface (Default or DefaultBold) depends on that order.
        /// </summary>
        static Paint TextPaint;
        /// <summary>
        /// Half-transparent white (alpha 127), drawn behind label text only when enhanced labels
        /// are on.
        /// </summary>
        static Paint BackPaint;

        public static void DrawEntities(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.Entity e in entities)
            {
                DrawEntity(e, camera, canvas);
            }

        }

        public static void DrawEntity(Common.Entity e, Common.Camera camera, Canvas canvas)
        {
            // Matches the exact runtime type, so subclasses of these types and any type not listed
            // here (Circle and Device, for example) are skipped without drawing.
            Type t = e.GetType();

            if (t == typeof(Common.Point))
            {
                DrawPoint((Common.Point)e, camera, canvas);
            }
            else if (t == typeof(Common.Route))
            {
                DrawRoute((Common.Route)e, camera, canvas);
            }
            else if (t == typeof(Common.Area))
            {
                DrawArea((Common.Area)e, camera, canvas);
            }
            else if (t == typeof(Common.CircleGroup))
            {
                DrawCircleGroup((Common.CircleGroup)e, camera, canvas);
            }
            else if (t == typeof(Common.IPP))
            {
               DrawIPP((Common.IPP)e, camera, canvas);
            }
            else if (t == typeof(Common.POI))
            {
                DrawPOI((Common.POI)e, camera, canvas);
            }
        }

        public static void DrawPoints(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            // Goes through GetPoints rather than the whole collection, so only Point entries reach
            // DrawPoint.
            foreach (Common.Point p in entities.GetPoints())
            {
                DrawPoint(p, camera, canvas);
            }
        }

        /// <summary>
        /// Draws a square marker with an outline and a label for one point that is shown and inside
        /// the camera view.
        /// </summary>
        public static void DrawPoint(Common.Point point, Common.Camera camera, Canvas canvas)
        {
            if (point.show && camera.Collides(point.bounds))
            {
                // Half the side of the square is 1% of the shorter canvas side, so it scales with
                // the screen. A 1080 x 1920 canvas gives 10.8 px, which is a 21.6 px square.
                float size = (canvas.Width > canvas.Height ? canvas.Height : canvas.Width) / 100f;

                float x, y;

                camera.PixelTransform(point.x, point.y, out x, out y);

                RectF rect = new RectF(
                    x - size,
                    y - size,
                    x + size,
                    y + size
                    );

                // Paints already attached to the entity are used first, so the lookups below run
                // only when no paint is cached yet.
                object fp = point.GetData(Common.Entity.DataNames.fillpaint);
                object lp = point.GetData(Common.Entity.DataNames.linepaint);

                // These build paints from the entity's stored colour and width data and return
                // null when that data is missing.
                if (fp == null) fp = GenerateFillPaint(point);
                if (lp == null) lp = GenerateLinePaint(point);

                // Falls back to a red fill and a black outline of width 1. Both are attached to
                // the point, so later calls find them in the point's data.
                if (fp == null) fp = GenerateFillPaint(point, new Common.Color(255, 0, 0, 255));
                if (lp == null) lp = GenerateLinePaint(point, 1f, new Common.Color(0, 0, 0, 255));

                if ((fp != null) && (lp != null))
                {
                    // Fill comes before outline so the outline stays visible on top.
                    canvas.DrawRect(rect, (Paint)fp);
                    canvas.DrawRect(rect, (Paint)lp);

                    // The +10 offset is in world units and is applied before the camera transform.
                    // Because screen y grows as world y falls, the label sits above and to the
                    // right of the marker.
                    DrawLabel(point.name, point.x + 10, point.y + 10, 0, camera, canvas);
                }
            }
        }

        public static void DrawPOI(Common.POI poi, Common.Camera camera, Canvas canvas)
        {
            // Deleted POIs are skipped even when they are marked as shown.
            if (!poi.deleted && poi.show && camera.Collides(poi.bounds))
            {
                float size = (canvas.Width > canvas.Height ? canvas.Height : canvas.Width) / 100f;

                float x, y;

                camera.PixelTransform(poi.point.x, poi.point.y, out x, out y);

                RectF rect = new RectF(
                    x - size,
                    y - size,
                    x + size,
                    y + size
                    );

                object fp = poi.GetData(Common.Entity.DataNames.fillpaint);
                object lp = poi.GetData(Common.Entity.DataNames.linepaint);

                if (fp == null) fp = GenerateFillPaint(poi);
                if (lp == null) lp = GenerateLinePaint(poi);

                if (fp == null) fp = GenerateFillPaint(poi, new Common.Color(255, 0, 0, 255));
                if (lp == null) lp = GenerateLinePaint(poi, 1f, new Common.Color(0, 0, 0, 255));

                // VPRSType 1, 2 and 3 replace the resolved fill with green, yellow and red. A new
                // paint is built and attached on every call. Other values keep the cached or
                // default fill.
                switch (poi.VPRSType)
                {
                    case 1:
                        fp = GenerateFillPaint(poi, new Common.Color(0, 255, 0, 255));
                        break;
                    case 2:
                        fp = GenerateFillPaint(poi, new Common.Color(255, 255, 0, 255));
                        break;
                    case 3:
                        fp = GenerateFillPaint(poi, new Common.Color(255, 0, 0, 255));
                        break;
                }

                if ((fp != null) && (lp != null))
                {
                    // An incidenttype of 0 draws a square, and any other value draws a circle.
                    if (poi.incidenttype == 0)
                    {
                        canvas.DrawRect(rect, (Paint)fp);
                        canvas.DrawRect(rect, (Paint)lp);
                    }
                    else
                    {
                        // A 0 to 360 sweep with useCenter false traces the full oval inscribed in
                        // the rect. With the fill paint it gives a filled disc, and with the line
                        // paint its outline.
                        canvas.DrawArc(rect, 0, 360, false, (Paint)fp);
                        canvas.DrawArc(rect, 0, 360, false, (Paint)lp);
                    }

                    string name = poi.name;

                    // Occupants such as "3+" are shown as "name (3+)". The count is added only
                    // when the number left after removing '+' is above zero, so "0", "0+" or text
                    // that is not a number leaves the plain name.
                    if (poi.occupants != null && poi.occupants != "" && short.TryParse(poi.occupants.Replace("+", ""), out short occupants) && occupants > 0)
                        name = name + " (" + poi.occupants + ")";

                    DrawLabel(name, poi.point.x + 5, poi.point.y + 5, 0, camera, canvas);
                }
            }
        }

        /// <summary>
        /// Draws each shown device's marker, then its history trail when the device asks for one.
        /// </summary>
        public static void DrawDevices(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.Device device in entities.GetDevices())
            {
                if (device.show)
                {
                DrawDevice(device.point, camera, canvas, device.iconColour, device.iconFill, device.name);

                    if (device.history != null && device.showTrail)
                    {
                        // Uses the device overload so that the device's trail width, colour and
                        // line type apply when the route has no styling of its own.
                        DrawRoute(device.history, camera, canvas, device);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a device marker as a filled disc or an outline ring in a colour given as a string,
        /// with a name label.
        /// </summary>
        static void DrawDevice(Common.Point point, Common.Camera camera, Canvas canvas, String col, int fill, string name)
        {
            if (point != null && point.show && camera.Collides(point.bounds))
            {
                // Device markers use 1/40 of the shorter canvas side, so they are larger than
                // points. On a 1080 px short side that is 27 px, which is a 54 px wide marker.
                float size = (canvas.Width > canvas.Height ? canvas.Height : canvas.Width) / 40f;

                float x, y;

                camera.PixelTransform(point.x, point.y, out x, out y);

                RectF rect = new RectF(
                    x - size,
                    y - size,
                    x + size,
                    y + size
                    );

                // The colour string is parsed by System.Drawing.ColorConverter, which accepts
                // named colours and hex forms.
                System.Drawing.ColorConverter converter = new System.Drawing.ColorConverter();
                System.Drawing.Color clr = (System.Drawing.Color)converter.ConvertFromString(col);

                // New paints are built on every call and attached to the point, which replaces any
                // paints the point held before.
                Paint fp = GenerateFillPaint(point, new Common.Color(clr.R, clr.G, clr.B, clr.A));
                Paint lp = GenerateLinePaint(point, 2, new Common.Color(clr.R, clr.G, clr.B, clr.A));

                // A fill value of 1 draws a filled disc, and any other value draws only a ring
                // with a width of 2.
                if (fill == 1)
                {
                    if (fp != null)
                        canvas.DrawArc(rect, 0, 360, false, fp);
                }
                else
                {
                    if (lp != null)
                        canvas.DrawOval(rect, lp);
                }

                DrawLabel(name, point.x + 10, point.y + 10, 0, camera, canvas);
            }
        }

        public static void DrawRoutes(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.Route r in entities.GetRoutes())
            {
                DrawRoute(r, camera, canvas);
            }
        }

        /// <summary>
        /// Draws a route of at least two points as a stroked polyline with a centred label.
        /// </summary>
        public static void DrawRoute(Common.Route route, Common.Camera camera, Canvas canvas)
        {
            if (route.points.Count >= 2 && route.show && camera.Collides(route.bounds))
            {
                Android.Graphics.Path path = new Android.Graphics.Path();

                int count = 0;

                foreach (Common.Point p in route.points)
                {
                    float x, y;
                    camera.PixelTransform(p.x, p.y, out x, out y);

                    // The first point starts the path and each later point adds a straight segment
                    // to it.
                    if (count == 0)
                    {
                        path.MoveTo(x, y);
                    }
                    else
                    {
                        path.LineTo(x, y);
                    }
                    count++;
                }

                object lp = route.GetData(Common.Entity.DataNames.linepaint);
                object lw = route.GetData(Common.Entity.DataNames.linewidth);

                if (lp == null) lp = GenerateLinePaint(route);
                // With no stored width the default is 3, which is then scaled by the "line"
                // dimension resource.
                if (lw == null) lw = 3f;

                if (lp != null)
                {
                    // The paint is changed in place, so its style, width and join are reset on the
                    // cached paint object on every draw.
                    Paint p = (Paint) lp;
                    {
                        p.SetStyle(Paint.Style.Stroke);
                        // The stored linewidth is unboxed with a float cast, so it has to be
                        // stored as a float. A boxed int or double would throw
                        // InvalidCastException.
                        p.StrokeWidth = (float)lw * PUB.BaseContext.Resources.GetDimension(Resource.Dimension.line);
                        p.StrokeJoin = Paint.Join.Round;
                        canvas.DrawPath(path, p);

                        // The label goes at the midpoint of the first segment. Points (0,0) and
                        // (100,50) give (50,25), centred with alignment 1.
                        Common.Point sp = route.points[0];
                        Common.Point ep = route.points[1];
                        double x = (sp.x + ep.x) / 2;
                        double y = (sp.y + ep.y) / 2;

                        DrawLabel(route.name, x, y, 1, camera, canvas);

                    }
                }
            }
        }

        /// <summary>
        /// Draws a device trail route. The styling falls back to the device's trail settings when
        /// the route has none of its own.
        /// </summary>
        public static void DrawRoute(Common.Route route, Common.Camera camera, Canvas canvas, Common.Device d)
        {
            if (route.points.Count >= 2 && route.show && camera.Collides(route.bounds))
            {
                Android.Graphics.Path path = new Android.Graphics.Path();

                int count = 0;

                foreach (Common.Point p in route.points)
                {
                    float x, y;
                    camera.PixelTransform(p.x, p.y, out x, out y);

                    if (count == 0)
                    {
                        path.MoveTo(x, y);
                    }
                    else
                    {
                        path.LineTo(x, y);
                    }
                    count++;
                }

                object lp = route.GetData(Common.Entity.DataNames.linepaint);

                if (lp == null) lp = GenerateLinePaint(route);
                // Reached only when the route lacks a stored width or colour. The device's
                // trailLineType can add a dash pattern.
                if (lp == null) lp = GenerateLinePaint(route, d.trailWidth, d.trailColour, d.trailLineType);

                if (lp != null)
                {
                    Paint p = (Paint)lp;
                        p.SetStyle(Paint.Style.Stroke);
                        // Without a width of the route's own, the trail width is 3 px per
                        // trailWidth unit, without the "line" dimension scaling the other overload
                        // uses. A trailWidth of 2 gives 6 px.
                        if (route.GetData(Common.Entity.DataNames.linewidth) == null) p.StrokeWidth = 3f * d.trailWidth;
                        p.StrokeJoin = Paint.Join.Round;
                        canvas.DrawPath(path, (Paint)lp);

                        Common.Point sp = route.points[0];
                        Common.Point ep = route.points[1];
                        double x = (sp.x + ep.x) / 2;
                        double y = (sp.y + ep.y) / 2;

                        DrawLabel(route.name, x, y, 1, camera, canvas);
                }
            }
        }

        public static void DrawAreas(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.Area a in entities.GetAreas())
            {
                DrawArea(a, camera, canvas);
            }
        }

        /// <summary>
        /// Draws a closed, filled polygon with an outline and a label at the area's easting and
        /// northing.
        /// </summary>
        public static void DrawArea(Common.Area area, Common.Camera camera, Canvas canvas)
        {
            if (area.points.Count >= 2 && area.show && camera.Collides(area.bounds))
            {
                Android.Graphics.Path path = new Android.Graphics.Path();

                // The loop runs to Count inclusive, and m % Count wraps the last step back to the
                // first point to close the shape. Three points are visited as indexes 0, 1, 2, 0.
                for (int m = 0; m <= area.points.Count; m++)
                {
                    Common.Point p = area.points[m % area.points.Count];
                    float x, y;
                    camera.PixelTransform(p.x, p.y, out x, out y);

                    if (m == 0)
                    {
                        path.MoveTo(x, y);
                    }
                    else
                    {
                        path.LineTo(x, y);
                    }
                }

                object lp = area.GetData(Common.Entity.DataNames.linepaint);
                object fp = area.GetData(Common.Entity.DataNames.fillpaint);

                if (lp == null)
                    lp = GenerateLinePaint(area);

                if (fp == null)
                    fp = GenerateFillPaint(area);

                // Defaults are a black outline of width 1 and a translucent green fill (alpha
                // 100).
                if (lp == null) lp = GenerateLinePaint(area, 1f, new Common.Color(0, 0, 0, 255));
                if (fp == null) fp = GenerateFillPaint(area, new Common.Color(0, 128, 0, 100));

                if ((lp != null) && (fp != null))
                {
                    // The fill is drawn before the outline so the border is not covered.
                    canvas.DrawPath(path, (Paint)fp);
                    canvas.DrawPath(path, (Paint)lp);

                    DrawLabel(area.name, area.c.easting, area.c.northing, 1, camera, canvas);

                }
            }
        }

        public static void DrawCircles(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.Circle c in entities.GetCircles())
            {
                DrawCircle(c, camera, canvas);
            }
        }

        /// <summary>
        /// Draws a circle outline from its centre and radius, labelled with the radius in metres.
        /// </summary>
        public static void DrawCircle(Common.Circle circle, Common.Camera camera, Canvas canvas)
        {
            if (circle.show && camera.Collides(circle.bounds))
            {
                float x1, y1, x2, y2;
                // Both corners of the world bounding box are transformed, and the circle is drawn
                // in the resulting rectangle.
                camera.PixelTransform(circle.x - circle.r, circle.y - circle.r, out x1, out y1);
                camera.PixelTransform(circle.x + circle.r, circle.y + circle.r, out x2, out y2);

                // The y values are swapped because the upper world corner (y + r) maps to the
                // smaller screen y. RectF needs top at or above bottom.
                RectF rect = new RectF(x1, y2, x2, y1);

                object lp = circle.GetData(Common.Entity.DataNames.linepaint);

                // There is no default paint here, so a circle without stored line width and colour
                // is not drawn.
                if (lp == null) lp = GenerateLinePaint(circle);

                if (lp != null)
                {
                    canvas.DrawArc(rect, 0, 360, false, (Paint)lp);
                    // The label sits 10 world units above the top of the circle and is centred. A
                    // radius of 500 reads "500m" at y + 510.
                    DrawLabel(circle.r.ToString() + "m", circle.x, circle.y + circle.r + 10, 1, camera, canvas);
                }
            }
        }

        public static void DrawCircleGroups(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.CircleGroup cg in entities.GetCircleGroups())
            {
                DrawCircleGroup(cg, camera, canvas);
            }
        }

        public static void DrawCircleGroup(Common.CircleGroup circleGroup, Common.Camera camera, Canvas canvas)
        {
            // The group's own show flag and bounds gate all its circles. Each circle then runs its
            // own show and view checks in DrawCircle.
            if (circleGroup.show && camera.Collides(circleGroup.bounds))
            {
                foreach (Common.Circle c in circleGroup.circles)
                {
                    DrawCircle(c, camera, canvas);
                }
            }
        }

        public static void DrawIPPs(Common.EntityCollection entities, Common.Camera camera, Canvas canvas)
        {
            foreach (Common.IPP ipp in entities.GetIPPs())
            {
                DrawIPP(ipp, camera, canvas);
            }
        }

        public static void DrawIPP(Common.IPP ipp, Common.Camera camera, Canvas canvas)
        {
            if (ipp.show && camera.Collides(ipp.bounds))
            {
                DrawPoint(ipp.point, camera, canvas);

                // Names starting with "MISPER" get only the point marker and no ring group.
                if (!ipp.name.StartsWith("MISPER"))
                {
                    DrawCircleGroup(ipp.circle_group, camera, canvas);
                }
            }
        }

        /// <summary>
        /// Fills the four rectangles of a cross with a fill paint that must already be attached.
        /// Without one nothing is drawn.
        /// </summary>
        public static void DrawCross(Common.Cross cross, Canvas canvas)
        {
            object fp = cross.GetData(Common.Entity.DataNames.fillpaint);

            if (fp == null) return;

            Common.Rectangle r1 = cross.r1;
            Common.Rectangle r2 = cross.r2;
            Common.Rectangle r3 = cross.r3;
            Common.Rectangle r4 = cross.r4;

            // Rectangle values go straight to the canvas without the camera transform, with b in
            // RectF's top slot and t in its bottom slot.
            RectF f1 = new RectF((float)r1.l, (float)r1.b, (float)r1.r, (float)r1.t);
            RectF f2 = new RectF((float)r2.l, (float)r2.b, (float)r2.r, (float)r2.t);
            RectF f3 = new RectF((float)r3.l, (float)r3.b, (float)r3.r, (float)r3.t);
            RectF f4 = new RectF((float)r4.l, (float)r4.b, (float)r4.r, (float)r4.t);

            canvas.DrawRect(f1, (Paint)fp);
            canvas.DrawRect(f2, (Paint)fp);
            canvas.DrawRect(f3, (Paint)fp);
            canvas.DrawRect(f4, (Paint)fp);
        }

        /// <summary>
        /// Draws text at a world position, with Alignment 0 for left, 1 for centred and 2 for
        /// right-aligned at that point.
        /// </summary>
        public static void DrawLabel(string text, double x, double y, int Alignment, Common.Camera camera, Canvas canvas)
        {
            if (TextPaint == null)
            {
                TextPaint = new Paint();
                TextPaint.Color = Color.Red;
                TextPaint.TextSize = PUB.BaseContext.Resources.GetDimension(Resource.Dimension.text);
                TextPaint.SetTypeface(Typeface.Default);
            }

            if (BackPaint == null)
            {
                BackPaint = new Paint();
                BackPaint.SetARGB(127, Color.White.R, Color.White.G, Color.White.B);
            }

            // The offset from the camera's left and top edges is divided by mppx and mppy. With
            // camera.l = 1000, mppx = 2 and x = 1100, x2 = 50.
            float x2 = (float)((x - camera.l) / camera.mppx);
            // Subtracting from camera.t flips the axis, so higher world y values land nearer the
            // top of the screen.
            float y2 = (float)((camera.t - y) / camera.mppy);

            float width = TextPaint.MeasureText(text);
            Paint.FontMetrics fm = TextPaint.GetFontMetrics();

            // Centring moves the start left by half the measured text width, and right alignment
            // moves it by the full width.
            if (Alignment == 1) x2 -= width / 2;
            if (Alignment == 2) x2 -= width;

            if (PUB.Settings.ShowEnhancedLabels)
            {
                int linethickness = 1;
                // y2 is the text baseline and fm.Top is negative, so the rounded box (corner
                // radius 10) runs from the top of the glyphs to below the baseline, padded by one
                // pixel.
                canvas.DrawRoundRect((int)(x2 - linethickness), (int)(y2 + fm.Top + linethickness), (int)(x2 + width + linethickness), (int)(y2 + fm.Bottom + linethickness), 10, 10, BackPaint);
            }
                canvas.DrawText(text, x2, y2, TextPaint);
        }

        /// <summary>
        /// Works like DrawLabel, with the same transform and alignment, but draws the occupants
        /// text without a background box.
        /// </summary>
        static void DrawPOIOccupantsLabel(double x, double y, int Alignment, Common.Camera camera, Canvas canvas, string occupants, object g)
        {
            if (TextPaint == null)
            {
                TextPaint = new Paint();
                TextPaint.Color = Color.Red;
                TextPaint.TextSize = PUB.BaseContext.Resources.GetDimension(Resource.Dimension.text);
                TextPaint.SetTypeface(Typeface.DefaultBold);
            }

            float x2 = (float)((x - camera.l) / camera.mppx);
            float y2 = (float)((camera.t - y) / camera.mppy);

            float width = TextPaint.MeasureText(occupants);

            if (Alignment == 1) x2 -= width / 2;
            if (Alignment == 2) x2 -= width;

            canvas.DrawText(occupants, x2, y2, TextPaint);
        }

        /// <summary>
        /// Builds a line paint from the entity's stored linewidth and linecolor data.
        /// </summary>
        static Paint GenerateLinePaint(Common.Entity e)
        {
            object lw = e.GetData(Common.Entity.DataNames.linewidth);
            object lc = e.GetData(Common.Entity.DataNames.linecolor);

            return GenerateLinePaint(e, lw, lc);
        }

        /// <summary>
        /// Returns null unless both width and colour are given, which is what lets callers fall
        /// through to defaults.
        /// </summary>
        static Paint GenerateLinePaint(Common.Entity e, object linewidth, object linecolor, object linestyle = null)
        {
            if (linewidth != null && linecolor != null)
            {
                Paint lp = new Paint();
                lp.SetStyle(Paint.Style.Stroke);

                // A colour whose text starts with "#" is parsed by Color.ParseColor. Any other
                // value has to be a Common.Color, or the cast throws.
                if (linecolor.ToString().StartsWith("#"))
                {
                    Color c = Color.ParseColor(linecolor.ToString());
                    lp.Color = c;
                }
                else
                {
                    lp.Color = GetAndroidColor((Common.Color)linecolor);
                }
                // Convert.ToInt32 rounds the width to the nearest integer, with halves going to
                // the even value (1.5 becomes 2 and 2.5 becomes 2), before the "line" dimension
                // scaling.
                lp.StrokeWidth = Convert.ToInt32(linewidth) * PUB.BaseContext.Resources.GetDimension(Resource.Dimension.line);
                lp.StrokeJoin = Paint.Join.Round;

                if (linestyle != null)
                {
                    // Matching ignores case. DOT is 10 px on and 10 px off, DASH is 20 on and 10
                    // off, and DASH DOT alternates 20 and 10 dashes with 10 px gaps. Any other
                    // style stays solid.
                    switch (linestyle.ToString().ToUpper())
                    {
                        case "DOT":
                        case "DOT DOT":
                            lp.SetPathEffect(new DashPathEffect(new float[] { 10, 10 }, 0));
                            break;
                        case "DASH":
                        case "DASH DASH":
                            lp.SetPathEffect(new DashPathEffect(new float[] { 20, 10 }, 0));
                            break;
                        case "DASH DOT":
                        case "DASHDOT":
                            lp.SetPathEffect(new DashPathEffect(new float[] { 20, 10, 10, 10 }, 0));
                            break;
                    }
                }

                // The paint is attached so the drawers find it through GetData on later calls.
                e.AttachData(Common.Entity.DataNames.linepaint, lp);
                return lp;
            }
            return null;
        }

        static Paint GenerateFillPaint(Common.Entity e)
        {
            object fc = e.GetData(Common.Entity.DataNames.fillcolor);

            return GenerateFillPaint(e, fc);
        }

        /// <summary>
        /// Builds a fill paint, which uses Android's default fill style, from a Common.Color. It
        /// returns null for a null colour and attaches the paint to the entity.
        /// </summary>
        static Paint GenerateFillPaint(Common.Entity e, object fillcolor)
        {

            if (fillcolor  != null) 
            {
                Android.Graphics.Paint fp = new Android.Graphics.Paint();
                fp.Color = GetAndroidColor((Common.Color)fillcolor);
                e.AttachData(Common.Entity.DataNames.fillpaint, fp);
                return fp;
            }
            return null;
        }

        static Color GetAndroidColor(Common.Color color)
        {
            // Convert.ToByte throws OverflowException for any channel outside 0 to 255.
            return new Color(System.Convert.ToByte(color.r), System.Convert.ToByte(color.g), System.Convert.ToByte(color.b), System.Convert.ToByte(color.a));
        }

        public static bool DrawMap(Common.Map map, Common.Camera camera, Canvas canvas)
        {
            // Only exact MXSMap instances are drawn, and any other map type throws.
            if (map.GetType() == typeof(Common.MXSMap))
            {
                return DrawMXSMap((Common.MXSMap)map, camera, canvas);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns true if at least one subtile image was drawn.
        /// </summary>
        public static bool DrawMXSMap(Common.MXSMap map, Common.Camera camera, Canvas canvas)
        {
            bool status = false;

            foreach (Common.Tile t in map.GetTiles())
            {
                if (camera.Collides(t))
                {
                    try
                    {
                        // Each tile's images live in a file named after the tile inside MapFolder.
                        string filepath = map.MapFolder + @"/" + t.name;

                        Common.SubTileCollection stc = map.GetSubTiles();

                        using (FileStream fs = File.OpenRead(filepath))
                        {
                            // A tile owns the len subtiles that start at index t.i in the shared
                            // subtile collection.
                            for (int m = t.i; m < t.i + t.len; m++)
                            {
                                Common.SubTile st = stc[m];

                                if (camera.Collides(st))
                                {
                                    // The lambda captures this subtile and the open stream and is
                                    // called at once, so it reads the current st.
                                    Action<double, double, double, double> ActFillRectangle = new Action<double, double, double, double>((x, y, w, h) =>
                                    {
                                        float px, py;
                                        camera.PixelTransform(x, y, out px, out py);

                                        float pwidth, pheight;
                                        camera.DimenTransform(w, h, out pwidth, out pheight);

                                        // Each subtile is a compressed image stored in st.len
                                        // bytes at byte offset st.p in the tile file.
                                        byte[] img = new byte[st.len];
                                        fs.Seek(st.p, SeekOrigin.Begin);
                                        fs.Read(img, 0, st.len);

                                        Bitmap bitmap = BitmapFactory.DecodeByteArray(img, 0, img.Length);
                                        // The whole bitmap is scaled into the rectangle from the
                                        // subtile's top-left corner (l, t), with width r - l and
                                        // height t - b converted to pixels.
                                        canvas.DrawBitmap(bitmap, new Rect(0, 0, bitmap.Width, bitmap.Height), new RectF(px, py, px + pwidth, py + pheight), null);
                                        // The bitmap is released right after drawing so decoded
                                        // images do not build up across subtiles.
                                        bitmap.Dispose();

                                        status = true;
                                    });

                                    ActFillRectangle(st.l, st.t, st.r - st.l, st.t - st.b);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // ArgumentException derives from SystemException, so it has to be tested
                        // first. Other exceptions are dropped. A failure abandons the rest of that
                        // tile, but later tiles are still tried.
                        if (e is ArgumentException)
                        {
                            PUB.LogError("Argument is invalid.", e);
                        }
                        else if (e is SystemException)
                        {
                            PUB.LogError("Error reading file.", e);
                        }
                    }
                }
            }
            return status;
        }
    }
}
