/*
 * Tracks the user's position from Android location fixes, draws it on a map canvas and can record
 * accepted fixes into a route. NewLocation takes the first fix as it is. After that it accepts a
 * fix only when it lies farther from the last accepted point than the fix's reported accuracy.
 * While recording, each accepted fix is appended to the track, and an accepted fix may also send a
 * beacon report. BeginRecord must run before EndRecord, because EndRecord reads the track's
 * points. The static push methods read a saved GPX file back and upload it.
 */
using Android.Content;
using Android.Graphics;
using ZalreDor.Common;
using ZalreDor.exchange;
using System;
using System.Collections.Generic;
using System.IO;
using Point = ZalreDor.Common.Point;
using Camera = ZalreDor.Common.Camera;

namespace ZalreDor
{
    public class LocatorService
    {
        // our user location information
        public Point cur_location;
        /// <summary>
        /// Set by BeginRecord and cleared by EndRecord, and Draw and NewLocation check it before
        /// using the track.
        /// </summary>
        public bool IsRecording;
        /// <summary>
        /// Non-null only from BeginRecord until EndRecord, which sets it back to null.
        /// </summary>
        Route your_track;

        /// <summary>
        /// These are static, so each new instance reassigns them for every instance, and the paint
        /// is attached to each route recorded afterwards.
        /// </summary>
        static Paint RouteColor;
        static Bitmap userLocationImage;
        static Bitmap userLocationRecordingImage;

        #region Constructor
        public LocatorService(Context context)
        {
            // cur location to null 
            cur_location = null;
            // this is a user created Route
            your_track = null;

            RouteColor = new Paint();
            // The colour is semi-transparent blue, with alpha 100 of 255 and only the blue channel
            // set.
            RouteColor.SetARGB(100, 0, 0, 255);
            RouteColor.StrokeWidth = 3;
            RouteColor.StrokeJoin = Paint.Join.Round;

            // There are two markers: a normal one and one shown while recording.
            userLocationImage = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.userlocator);
            userLocationRecordingImage = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.userlocator_recording);
        }

        #endregion

        #region Drawing
        /// <summary>
        /// Draws the recorded track first so the location marker is painted on top of it.
        /// </summary>
        public void Draw(Camera theView, Canvas canvas)
        {
            // the user is beleived to be walking on a track, draw this
            if (your_track != null && your_track.points.Count > 1 && IsRecording)
                Drawing.DrawRoute(your_track, theView, canvas);

            if (cur_location != null)
            {
                // Converts map units to pixels from the view's left/top edge. For example, x 1000
                // with l 900 and mppx 2 gives 50 px, and y 1900 with t 2000 and mppy 2 gives 50
                // px. Screen y grows downward, so the subtraction is reversed.
                float px_x = (float)((cur_location.x - theView.l) / theView.mppx);
                float px_y = (float)((theView.t - cur_location.y) / theView.mppy);

                // This is a fixed 120 by 120 pixel box centred on the position, and the bitmap is
                // scaled into it whatever its own size.
                var imageRect = new RectF(px_x - 60f, px_y - 60f, px_x + 60f, px_y + 60f);

                if (IsRecording)
                {
                    // draw pencil image
                    canvas.DrawBitmap(
                        userLocationRecordingImage,
                        new Rect(0, 0, userLocationRecordingImage.Width, userLocationRecordingImage.Height),
                        imageRect,
                        null);
                }
                else
                {
                    // draw user location image
                    canvas.DrawBitmap(
                        userLocationImage,
                        new Rect(0, 0, userLocationImage.Width, userLocationImage.Height),
                        imageRect,
                        null);
                }
            }
        }
        #endregion

        // first location test each time, return if we have falidated
        // i.e. moved more than the accuracy
        #region Location Services
        public bool NewLocation(Android.Locations.Location location)
        {
            try
            {
                // The first fix has nothing to compare against, so it is accepted without a
                // distance check.
                if (cur_location == null)
                {
                    cur_location = new Point(
                        location.Longitude,
                        location.Latitude,
                        location.Altitude,
                        location.Speed,
                        location.Accuracy,
                        CoordFormat.LatLon);
                    return true;
                }

                // This is the candidate point, used only to measure the move from the last
                // accepted position.
                Point NewLocation = new Point(
                    location.Longitude,
                    location.Latitude,
                    location.Altitude,
                    location.Speed,
                    location.Accuracy,
                    CoordFormat.LatLon);

                // how far has the user moved since the last value
                double dist = Math.Sqrt(
                    Math.Pow(NewLocation.x - cur_location.x, 2) + Math.Pow(NewLocation.y - cur_location.y, 2));

                // A straight-line distance in x/y is compared with the fix's accuracy. If x and y
                // move by 3 and 4, dist is 5: accuracy 10 rejects the fix and accuracy 4 accepts
                // it. A rejected fix leaves cur_location unchanged, so small steps are always
                // measured from the last accepted point.
                if (dist > location.Accuracy)
                {
                    cur_location = new Point(
                        location.Longitude,
                        location.Latitude,
                        location.Altitude,
                        location.Speed,
                        location.Accuracy,
                        CoordFormat.LatLon);

                    // Points are added only while recording, so a track holds accepted fixes only.
                    if (IsRecording && your_track != null)
                    {
                        your_track.AddPoint(cur_location);
                    }

                    // Beacon reports go out only in Location mode, and only on accepted fixes;
                    // PUB.beacon is checked for null before use.
                    if (Common.Activation.IsBeaconUser() && PUB.beacon != null && PUB.beacon.IsBeaconRunning && PUB.Settings.BeaconMode == Config.BeaconModeOptions.Location)
                    {
                        PUB.beacon.SendBeaconData("");
                        PUB.beacon.CheckBacklog();
                    }

                    return true;
                }
                else
                {
                    // location accuracy not big enough
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false, even if cur_location was already
                // replaced before the failure.
                PUB.LogError("LocatorService:NewLocation error", ex);
                return false;
            }
        }


        #endregion

        #region Recording


        // the end of record writes out the file and adds the track to PUB.Entities
        public void BeginRecord()
        {
            // create a Route of the tracks of the user
            your_track = new Route(
                "Track - " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), // name
                "track_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss"), // aka filename
               new List<Point>());

            // Gives the recorded route the shared blue paint for drawing.
            your_track.AttachData(Common.Entity.DataNames.linepaint, RouteColor);

            // Set last, after the track exists, so Draw and NewLocation never see recording with a
            // null track.
            IsRecording = true;
        }

        public void EndRecord()
        {
            // Cleared first, so Draw and NewLocation stop touching the track before it is
            // released.
            IsRecording = false;

            // save this to the folder, etc.
            if (your_track.points.Count > 1)
            {
                // write the route out
                GPX.SaveRoute(your_track, PUB.Settings.UserDataFolder);

                // The collection is created on first need, so a track can be added even when none
                // exist yet.
                if (PUB.Entities == null)
                {
                    PUB.Entities = new EntityCollection();
                }
                PUB.Entities.Add(your_track);
            }

            // The track is dropped here, whether or not it was saved; with one point or none it is
            // discarded.
            your_track = null;
        }

        // the SarManToken is non-empty if the user is SarMan.
        public static bool PushRouteToServer(Route route)
        {
            // The service is obtained before the try, so a failure here is not caught by the
            // handler below.
            WelvoRioExchangeService svc = PUB.ExchangeService();
            try
            {
                // first try push to WelvoRio
                byte[] bytes = File.ReadAllBytes(PUB.Settings.UserDataFolder + "/" + route.filename + ".gpx");
                // msg receives the server's error text by ref and becomes the exception message if
                // the push fails.
                string msg = "";
                // The first upload sends the file under its plain name with the device ID.
                if (!svc.PushGpx(Common.Activation.ActEmail, Common.Activation.ActPassword, Common.Activation.GetDeviceID(), "WELVORIO", route.filename + ".gpx", bytes, ref msg))
                {
                    throw new Exception(msg);
                }

                // second try push to SarMan
                if (PUB.Settings.SARMANToken != "")
                {
                    // The same file is read again for the second upload.
                    bytes = File.ReadAllBytes(PUB.Settings.UserDataFolder + "/" + route.filename + ".gpx");
                    msg = "";
                    // "\\Tracks" is appended to the token, and the device name is added to the
                    // file name, for example "track_x" becomes "track_x_Phone.gpx".
                    if (!svc.PushSARMANGpx(Common.Activation.ActEmail, Common.Activation.ActPassword, PUB.Settings.SARMANToken + "\\Tracks", "SARMAN", route.filename + "_" + Common.Activation.ActDeviceName + ".gpx", bytes, ref msg))
                    {
                        throw new Exception(msg);
                    }
                }

                // Returns true only if every upload that was attempted succeeded.
                return true;
            }
            catch (Exception ex)
            {
                // A read or upload failure is logged and turned into false, and no exception
                // escapes.
                PUB.LogError("Could not upload track log to the server.", ex);
                return false;
            }
        }

        // the SarManToken is non-empty if the user is SarMan.
        public static bool PushVPRSToServer(Route route)
        {
            // Follows the same steps as PushRouteToServer: read the route's GPX file, push it,
            // then push it again with the token when one is set.
            WelvoRioExchangeService svc = PUB.ExchangeService();
            try
            {
                // first try push to WelvoRio
                byte[] bytes = File.ReadAllBytes(PUB.Settings.UserDataFolder + "/" + route.filename + ".gpx");
                string msg = "";
                if (!svc.PushGpx(Common.Activation.ActEmail, Common.Activation.ActPassword, Common.Activation.GetDeviceID(), "WELVORIO", route.filename + ".gpx", bytes, ref msg))
                {
                    throw new Exception(msg);
                }

                // second try push to SarMan
                if (PUB.Settings.SARMANToken != "")
                {
                    bytes = File.ReadAllBytes(PUB.Settings.UserDataFolder + "/" + route.filename + ".gpx");
                    msg = "";
                    if (!svc.PushSARMANGpx(Common.Activation.ActEmail, Common.Activation.ActPassword, PUB.Settings.SARMANToken + "\\Tracks", "SARMAN", route.filename + "_" + Common.Activation.ActDeviceName + ".gpx", bytes, ref msg))
                    {
                        throw new Exception(msg);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // The log text and the return value are the same as in PushRouteToServer.
                PUB.LogError("Could not upload track log to the server.", ex);
                return false;
            }
        }


        #endregion

        internal void StartBeacon()
        {
        }
    }

}
