/*
 * Loads one tracked device from PUB.TrackerEntities and shows its name, trail width, trail
 * opacity, icon fill, line style and colours. Each control's change is written straight into the
 * shared edit_device object. The colour pickers report back through OnColorSelected and are told
 * apart by dialog id. CreateIconBitmap redraws the marker preview whenever colour or fill changes.
 * Colours travel as hex strings such as "#3366cc", read by System.Drawing's ColorConverter or
 * Android's Color.ParseColor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using Net.ArcanaStudio.ColorPicker;
using ZalreDor.Common;

namespace ZalreDor
{
    /// <summary>
    /// Edits the display settings of one device, chosen by the "BraririoID" intent extra. Every
    /// change is written into edit_device as it is made, and the whole record is saved when Back is
    /// pressed.
    /// </summary>
    [Activity(Label = "EditDevice")]
    public class EditDeviceActivity : Activity,IColorPickerDialogListener
    {
        private string BraririoID { get; set; }
        private string Name { get; set; }
        private EditText txtDeviceName;

        private EditText txtTrailWidth;
        private EditText txtTrailOpacity;

        /// <summary>
        /// The device being edited. SetupView assigns it before attaching any handler, and every
        /// handler writes into it, so it is the object that gets saved.
        /// </summary>
        private Device edit_device = null;

        Spinner spinnerLineStyle = null;
        CheckBox cbIconFill = null;

        /// <summary>
        /// The last picked colours as "#rrggbb" strings. They are copied into edit_device in the
        /// same step, and only edit_device is saved.
        /// </summary>
        private string _IconColor = "";
        private string _LineColor = "";

        /// <summary>
        /// These ids go to the colour picker and come back in OnColorSelected, which uses them to
        /// tell the marker picker from the line picker.
        /// </summary>
        private const int ICON_DIALOG_ID = 0;
        private const int LINE_DIALOG_ID = 1;

        /// <summary>
        /// The picker calls this with the chosen colour. The int from ToArgb becomes hex, and a
        /// leading "#ff" (full alpha) is dropped. For example, 0xFF3366CC gives "#ff3366cc" and
        /// then "#3366cc". Both pickers hide the alpha slider.
        /// </summary>
        public void OnColorSelected(int dialogId, Android.Graphics.Color color)
        {

            switch (dialogId)
            {
                // Picking the marker colour also sets the trail colour to the same value and
                // repaints the line swatch, so icon and trail match after this case.
                case ICON_DIALOG_ID:
                    {
                        _IconColor = ("#" + Java.Lang.Integer.ToHexString(color.ToArgb()))
                            .Replace("#ff", "#", StringComparison.OrdinalIgnoreCase);

                        ImageView imageViewMarker = FindViewById<ImageView>(Resource.Id.imageView_marker);

                        // The preview is redrawn with the current fill setting so it shows the new
                        // colour at once.
                        Android.Graphics.Bitmap bitmap = CreateIconBitmap(70,70,_IconColor, edit_device.iconFill);


                        imageViewMarker.SetImageBitmap(bitmap);
                        imageViewMarker.SetPadding(0, 8, 0, 8);

                        _LineColor = ("#" + Java.Lang.Integer.ToHexString(color.ToArgb()))
                            .Replace("#ff", "#", StringComparison.OrdinalIgnoreCase);

                        TextView txtColor = FindViewById<TextView>(Resource.Id.text_lineColor);
                        Android.Graphics.Color androidColor = Android.Graphics.Color.Argb(color.A, color.R,
                            color.G, color.B);
                        txtColor.SetBackgroundColor(androidColor);
                        edit_device.iconColour = this._IconColor;
                        edit_device.trailColour = this._LineColor;
                        break;
                    }
                // The line picker changes only the trail colour; the icon keeps its colour.
                case LINE_DIALOG_ID:
                    {
                        _LineColor = ("#" + Java.Lang.Integer.ToHexString(color.ToArgb()))
                           .Replace("#ff", "#", StringComparison.OrdinalIgnoreCase);

                        TextView txtColor = FindViewById<TextView>(Resource.Id.text_lineColor);
                        Android.Graphics.Color androidColor = Android.Graphics.Color.Argb(color.A, color.R,
                            color.G, color.B);
                        txtColor.SetBackgroundColor(androidColor);
                        edit_device.trailColour = this._LineColor;
                        break;
                    }

             }
		}

		/// <summary>
		/// Required by IColorPickerDialogListener; dismissing the picker changes nothing here.
		/// </summary>
		public void OnDialogDismissed(int dialogId)
        {
        }

		/// <summary>
		/// The extras must be read before SetupView, because SetupView looks up the device by
		/// BraririoID. SetTheme comes before SetContentView so the theme applies to the inflated
		/// layout.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            this.BraririoID = Intent.GetStringExtra("BraririoID");
            this.Name = Intent.GetStringExtra("Name");

            SetTheme(Resource.Style.Theme_Braririo_Dark);
            SetContentView(Resource.Layout.device_edit);
            SetupView();
            Title = "Editing Device " + Name;
        }

        private void SetupView()
        {
            // The screen needs a loaded device with this BraririoID, since every field below is
            // read from edit_device.
            this.edit_device = PUB.TrackerEntities.GetDevices().Where(a => (a.braririoID == this.BraririoID)).FirstOrDefault();

            // Each control is filled from the stored values. Trail width and opacity are shown as
            // plain integer text, which OnBackPressed parses back.
            txtDeviceName = FindViewById<EditText>(Resource.Id.edit_deviceName);
            txtDeviceName.Text = edit_device.name;
            txtTrailWidth = FindViewById<EditText>(Resource.Id.edit_trailWidth);
            txtTrailWidth.Text = edit_device.trailWidth.ToString();
            txtTrailOpacity = FindViewById<EditText>(Resource.Id.edit_lineOpacity);
            txtTrailOpacity.Text = edit_device.trailOpacity.ToString();

            cbIconFill = FindViewById<CheckBox>(Resource.Id.cb_IconFill);
            // iconFill is stored as 1 or 0; any value other than 1 shows as unchecked.
            cbIconFill.Checked = (edit_device.iconFill == 1?true:false);

            spinnerLineStyle = FindViewById<Spinner>(Resource.Id.spinner_lineStyle);

            // Stored line types are renamed to the spinner's labels so GetPosition can find them,
            // e.g. "DashDot" becomes "Dash Dot". "Solid" already matches. Any other value is left
            // alone, and GetPosition returns -1 for it.
            switch (edit_device.trailLineType) {
                case "Dot":
                    edit_device.trailLineType = "Dot Dot";
                    break;
                case "Dash":
                    edit_device.trailLineType = "Dash Dash";
                    break;
                case "DashDot":
                    edit_device.trailLineType = "Dash Dot";
                    break;
             }

			var items = new List<string>{"Solid", "Dot Dot", "Dash Dash", "Dash Dot"};
			
			var adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, items);
			spinnerLineStyle.Adapter = adapter;
            // The handler writes the spinner's label text, such as "Dash Dash", back into
            // trailLineType. That label form is what OnBackPressed saves.
            spinnerLineStyle.ItemSelected += spinnerLineStyle_ItemSelected;

            spinnerLineStyle.SetSelection(adapter.GetPosition(edit_device.trailLineType));

            ImageView imageViewMarker = FindViewById<ImageView>(Resource.Id.imageView_marker);

			Android.Graphics.Bitmap bitmap = CreateIconBitmap(70,70,edit_device.iconColour, edit_device.iconFill);


            imageViewMarker.SetImageBitmap(bitmap);
            imageViewMarker.SetPadding(0, 8, 0, 8);

			// Ticking the box updates iconFill at once and redraws the preview with the current
			// iconColour.
			cbIconFill.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e) {

				if (cbIconFill.Checked)
				{
					edit_device.iconFill = 1;
				}
				else
				{
					edit_device.iconFill = 0;
				}

                bitmap = CreateIconBitmap(70, 70, edit_device.iconColour, edit_device.iconFill);

				imageViewMarker.SetImageBitmap(bitmap);
				imageViewMarker.SetPadding(0, 8, 0, 8);
			};

			imageViewMarker.Clickable = true;
			imageViewMarker.Click += ImageViewMarker_Click;
            
			// The line swatch background shows trailColour. ColorConverter turns a string like
			// "#3366cc" into a System.Drawing.Color, and its channels are copied into an Android
			// colour.
			ColorConverter conv_color = new ColorConverter();
			System.Drawing.Color linecolor = (System.Drawing.Color)conv_color.ConvertFromString(this.edit_device.trailColour);
			Android.Graphics.Color androidColor = Android.Graphics.Color.Argb(linecolor.A, linecolor.R, linecolor.G, linecolor.B);

            TextView txtColor = FindViewById<TextView>(Resource.Id.text_lineColor);
            txtColor.SetBackgroundColor(androidColor);

            txtColor.Clickable = true;
            txtColor.Click += TxtLineColor_Click;
           
            
        }

		/// <summary>
		/// Stores the label at the chosen position, so trailLineType holds one of the four strings
		/// in items.
		/// </summary>
		void spinnerLineStyle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			Spinner sp = (Spinner)sender;
            this.edit_device.trailLineType = sp.GetItemAtPosition(e.Position).ToString();
		}

		/// <summary>
		/// Opens the preset picker with circular swatches, starting from the current icon colour.
		/// The choice returns to OnColorSelected as ICON_DIALOG_ID.
		/// </summary>
		void ImageViewMarker_Click(object sender, EventArgs e)
        {
            ColorPickerDialog
            .NewBuilder()
            .SetDialogType(ColorPickerDialog.DialogType.Preset)
            .SetColorShape(ColorShape.Circle)
            .SetAllowPresets(true)
            .SetDialogId(ICON_DIALOG_ID)
            .SetColor(Android.Graphics.Color.ParseColor(edit_device.iconColour))
            .SetShowAlphaSlider(false)
            .Show(this);
        }

        /// <summary>
        /// Opens the picker for the trail colour, starting from trailColour. The choice returns to
        /// OnColorSelected as LINE_DIALOG_ID.
        /// </summary>
        void TxtLineColor_Click(object sender, EventArgs e)
        {
            ColorPickerDialog
            .NewBuilder()
            .SetDialogType(ColorPickerDialog.DialogType.Preset)
            .SetAllowPresets(false)
            .SetDialogId(LINE_DIALOG_ID)
            .SetColor(Android.Graphics.Color.ParseColor(edit_device.trailColour))
            .SetShowAlphaSlider(false)
            .Show(this);
        }
        

        /// <summary>
        /// Back saves before closing. The text fields and the checkbox are copied in here, while
        /// the colours and line style were already written by their handlers. int.Parse throws
        /// FormatException if width or opacity is empty or not a whole number, and the save is then
        /// not reached.
        /// </summary>
        public override void OnBackPressed()
        {
            this.edit_device.name = txtDeviceName.Text.Trim();

            if (cbIconFill.Checked)
            {
                edit_device.iconFill = 1;
            }
            else
            {
                edit_device.iconFill = 0;
            }
            this.edit_device.trailWidth = int.Parse(txtTrailWidth.Text);
            this.edit_device.trailOpacity = int.Parse(txtTrailOpacity.Text);

            // When the save fails, a short toast is the only sign of it; the steps below still
            // run.
            bool valid = TrackerData.SaveDevice(this.edit_device, true);
            if (!valid)
            {
                RunOnUiThread(() => {
                    Toast.MakeText(this, "Failed to saved device settings", ToastLength.Short).Show();
                });
            }

            // The entities are reloaded from the database so other screens see the stored values.
            // PostInvalidate asks the map view to redraw.
            PUB.LoadTrackerEntitiesFromDB();



            PUB.MapView.PostInvalidate();

            Finish();
        }

        /// <summary>
        /// Draws a width by height marker in iconColour: a filled circle when iconFill is 1,
        /// otherwise an outline. The rect spans the whole bitmap, so a 70 by 70 call gives a circle
        /// 70 across.
        /// </summary>
        public static Android.Graphics.Bitmap CreateIconBitmap(int width, int height, string iconColour, int iconFill)
        {
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(width, height, Android.Graphics.Bitmap.Config.Argb8888);
            var canvas = new Android.Graphics.Canvas(bitmap);

            var rect = new RectF(0, 0, width, height);
            // INSERT ICON WITH COLOUR

            ColorConverter conv_color = new ColorConverter();
            System.Drawing.Color iconcolor = (System.Drawing.Color)conv_color.ConvertFromString(iconColour);


            // Both paints are built from the same parsed colour; iconFill decides which one is
            // used.
            Paint fillPaint = GenerateFillPaint (new Common.Color (iconcolor.R, iconcolor.G, iconcolor.B, iconcolor.A));
            
            // The outline width is 2 times the line_offset dimension, e.g. 6 pixels if that
            // dimension resolves to 3.
            Paint linePaint = GenerateLinePaint (2, new Common.Color (iconcolor.R, iconcolor.G,
                iconcolor.B, iconcolor.A));

            if (iconFill == 1)
            {
                if (fillPaint != null)
                    canvas.DrawArc(rect, 0, 360, false, fillPaint);
            }
            else
            {
                if (linePaint != null)
                    canvas.DrawOval(rect, linePaint);
            }

            canvas.Save();
            return bitmap;
        }

        /// <summary>
        /// Builds a stroke paint. A colour whose ToString starts with "#" is parsed as a hex
        /// string. Anything else is cast to Common.Color, which throws InvalidCastException for
        /// other types. Returns null if either argument is null, and the caller checks for that.
        /// </summary>
        private static Paint GenerateLinePaint(object linewidth, object linecolor)
        {
            if (linewidth != null && linecolor != null)
            {                                                                
                var linePaint = new Paint();

                linePaint.SetStyle(Paint.Style.Stroke);

                if (linecolor.ToString().StartsWith("#"))
                {
                    Android.Graphics.Color androidLinecolor = Color.ParseColor(linecolor.ToString());
                    linePaint.Color = (androidLinecolor);
                }
                else
                {
					linePaint.Color = GetAndroidColor((Common.Color)linecolor);
                }

                linePaint.StrokeWidth = Convert.ToInt32(linewidth) * PUB.BaseContext.Resources.GetDimension(Resource.Dimension.line_offset);
                linePaint.StrokeJoin = Paint.Join.Round;
                return linePaint;
            }

            return null;
        }
       

        /// <summary>
        /// A new Paint uses fill style, which is why the DrawArc call in CreateIconBitmap paints a
        /// solid disc.
        /// </summary>
        private static Paint GenerateFillPaint(object fillcolor)
        {
         
            if (fillcolor != null)
            {
                var fillPaint = new Paint();
                fillPaint.Color = GetAndroidColor((Common.Color)fillcolor);
                return fillPaint;
            }

            return null;
        }

		/// <summary>
		/// Convert.ToByte throws OverflowException for a channel value outside 0 to 255.
		/// </summary>
		private static Color GetAndroidColor(Common.Color color)
		{
            return new Color(Convert.ToByte(color.r), Convert.ToByte(color.g), Convert.ToByte(color.b), Convert.ToByte(color.a));
		}
    }
}
