// Stand-in for the Net.ArcanaStudio.ColorPicker Android library's colour picker dialog: only the
// builder members the app calls. Show hands the choice to the device (Host.ColorChooser, the
// device's `color #rrggbb`), which calls the activity back as the library does.
using Android.App;
using Android.Graphics;

namespace Net.ArcanaStudio.ColorPicker
{
    public enum ColorShape { Square, Circle }

    public interface IColorPickerDialogListener
    {
        void OnColorSelected(int dialogId, Color color);
        void OnDialogDismissed(int dialogId);
    }

    public class ColorPickerDialog
    {
        public enum DialogType { Custom, Preset }

        public static Builder NewBuilder()
        {
            return new Builder();
        }

        public class Builder
        {
            int dialogId;

            public Builder SetDialogType(DialogType type) { return this; }
            public Builder SetColorShape(ColorShape shape) { return this; }
            public Builder SetAllowPresets(bool allow) { return this; }
            public Builder SetDialogId(int id) { dialogId = id; return this; }
            public Builder SetColor(Color color) { return this; }
            public Builder SetShowAlphaSlider(bool show) { return this; }

            /// <summary>
            /// Shows the picker; the chosen colour goes to the activity's listener, then the
            /// dialog is dismissed.
            /// </summary>
            public void Show(Activity activity)
            {
                var listener = (IColorPickerDialogListener)activity;
                int id = dialogId;
                Host.ColorChooser = argb =>
                {
                    Host.ColorChooser = null;
                    listener.OnColorSelected(id, new Color(argb));
                    listener.OnDialogDismissed(id);
                };
            }
        }
    }
}
