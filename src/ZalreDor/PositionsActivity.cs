/*
 * Shows a table of the stored position history for one device, chosen by the "BraririoID" intent
 * extra, newest first. OnCreate reads the extras and then SetupHistory builds a header row and one
 * row per history point. GetPositionText formats each point by the coordinate system chosen in
 * settings, and AddColumnToHeader styles the header cells.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using ZalreDor.Common;
using Color = Android.Graphics.Color;

namespace ZalreDor
{
    [Activity(Label = "Positions")]
    public class PositionsActivity : Activity
    {
        #region Local Variables
        private string BraririoID
        {
            get; set;
        }
        private string Name
        {
            get; set;
        }
        #endregion

        #region Activity Overrides
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Both extras are read before SetupHistory, which looks up the device by BraririoID;
            // Name only feeds the title.
            BraririoID = Intent.GetStringExtra("BraririoID");
            Name = Intent.GetStringExtra("Name");
            SetTheme(Resource.Style.theme_black);
            SetContentView(Resource.Layout.positions);
            SetupHistory();
            Title = "Positions for " + Name;
        }
        #endregion

        /// <summary>
        /// The header is added first, so the table shows it even when no device matches or the
        /// device has no history.
        /// </summary>
        private void SetupHistory()
        {
            TableLayout tblPositions = FindViewById<TableLayout>(Resource.Id.positions_table_layout);
            TableLayout.LayoutParams rowParams = new TableLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            TableRow.LayoutParams cellParams = new TableRow.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);


            tblPositions.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                                                                          LinearLayout.LayoutParams.WrapContent);
            TableRow tblHeader = new TableRow(this);
            tblHeader.LayoutParameters = rowParams;
            tblHeader.SetBackgroundColor(Color.ParseColor("#FF6300"));
            tblHeader = AddColumnToHeader(tblHeader, cellParams, "colPosition", "Position");
            tblHeader = AddColumnToHeader(tblHeader, cellParams, "colWhen", "When");
            tblHeader = AddColumnToHeader(tblHeader, cellParams, "colTimeDiff", "Time Diff");
            tblHeader = AddColumnToHeader(tblHeader, cellParams, "colMsgType", "Type");
            tblPositions.AddView(tblHeader);

            // This takes the first stored device whose id matches, or null, in which case only the
            // header remains.
            Common.Device dev = PUB.TrackerEntities.GetDevices().Where(a => a.braririoID == BraririoID.ToString()).FirstOrDefault();
            
            if(dev != null)
            {
                // The count starts at 1, so the first data row is untinted and rows 2, 4, 6 and so
                // on get the alternate colour.
                int iRowCount = 1;
                DateTime? dtpDate = null;

                if (dev.history != null && dev.history.points.Count > 0)
                {
                    // Rows run newest first, and dtpDate holds the previous, newer row's time.
                    // Each gap is therefore measured from the row above, and the first row shows
                    // "0m".
                    foreach (Common.Point p in dev.history.points.OrderByDescending(h => h.time))
                    {
                        TableRow tr = new TableRow(this);
                        tr.LayoutParameters = rowParams;
                        tr.Tag = p.recordid.ToString();
                        if (iRowCount % 2 == 0)
                        {
                            tr.SetBackgroundColor(Color.ParseColor("#EED6AF"));
                        }

                        TextView txtPosition = new TextView(this);
                        txtPosition.LayoutParameters = cellParams;
                        txtPosition.Text = GetPositionText(p.x, p.y);
                        tr.AddView(txtPosition);

                        TextView txtDateTime = new TextView(this);
                        txtDateTime.LayoutParameters = cellParams;
                        // The time is converted to local time for display; the single "y" gives
                        // the year without its century.
                        txtDateTime.Text = p.time.ToLocalTime().ToString("HH:mm:ss dd/MM/y");
                        tr.AddView(txtDateTime);

                        TextView txtDateDiff = new TextView(this);
                        txtDateDiff.LayoutParameters = cellParams;
                        if (dtpDate.HasValue)
                        {
                            txtDateDiff.Text = PUB.DHMSshow(Convert.ToDateTime(dtpDate), p.time);
                        }
                        else
                        {
                            txtDateDiff.Text = "0m";
                        }
                        tr.AddView(txtDateDiff);

                        dtpDate = p.time;

                        TextView txtMsgType = new TextView(this);
                        txtMsgType.LayoutParameters = cellParams;
                        // The comparison is on the upper-cased type, so any casing matches, but
                        // the original text is shown. Other types leave the cell empty, yet it is
                        // still added so every row keeps four cells aligned under the header.
                        switch (p.msgType.ToUpper())
                        {
                            case "MESSAGE":
                            case "MSG":
                            case "OK":
                            case "HELP":
                            case "SOS":
                            case "CUSTOM":
                            case "CAS_SITE":
                            case "EVIDENCE":
                            case "ITEM911":
                            case "SIGN_IN":
                            case "SIGN_OUT":
                            case "SOS CANCELLED":
                            case "SOS_CANCEL":
                            case "HELPCANCEL":
                            case "ITEM911CANCEL":
                                txtMsgType.Text = p.msgType;
                                break;
                            default:
                                break;
                        }
                        tr.AddView(txtMsgType);

                        tblPositions.AddView(tr);

                        iRowCount++;
                    }
                }
            }
        }

        private string GetPositionText(double x, double y)
        {
            string sPosition = "";
            // Setting ids 0 to 3 use the OSNG converters and 5 to 8 the OSING ones, passing 10, 8
            // or 6 as the last argument. Id 4 and any other id fall through to the
            // latitude/longitude string.
            switch (PUB.Settings.CoordSysId)
            {
                case 0:
                    sPosition = Coord.OSNGToOSNGString(x, y);
                    break;
                case 1:
                    sPosition = Coord.OSNGToOSGrid(x, y, 10);
                    break;
                case 2:
                    sPosition = Coord.OSNGToOSGrid(x, y, 8);
                    break;
                case 3:
                    sPosition = Coord.OSNGToOSGrid(x, y, 6);
                    break;
                case 5:
                    sPosition = Coord.OSINGToOSINGString(x, y);
                    break;
                case 6:
                    sPosition = Coord.OSINGToOSIGrid(x, y, 10);
                    break;
                case 7:
                    sPosition = Coord.OSINGToOSIGrid(x, y, 8);
                    break;
                case 8:
                    sPosition = Coord.OSINGToOSIGrid(x, y, 6);
                    break;
                default:
                    sPosition = Coord.OSNGToLatLongString(x, y);
                    break;
            }

            return sPosition;
        }

        /// <summary>
        /// The row passed in is returned unchanged in identity, so callers can reassign it in a
        /// chain. The tag is a fixed column identifier, not a data value.
        /// </summary>
        private TableRow AddColumnToHeader(TableRow tableHeaderRow, TableRow.LayoutParams cellParams, string tag, string text)
        {
            TextView textViewItem = new TextView(this);
            textViewItem.LayoutParameters = cellParams;
            textViewItem.Tag = tag;
            textViewItem.Text = text;
            textViewItem.SetPadding(0, 10, 0, 10);
            textViewItem.SetTextColor(Color.White);
            textViewItem.TextAlignment = TextAlignment.Center;
            tableHeaderRow.AddView(textViewItem);
            return tableHeaderRow;
        }

        public override void OnBackPressed()
        {
            // Back closes only this activity, returning to whatever started it.
            Finish();
        }
    }
}
