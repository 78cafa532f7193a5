// The app's half of the Resource class (aapt-style ids): exactly the names that the code and the
// layouts use. The host stand-in maps an id back to its name to find the resource file.
namespace ZalreDor
{
    public partial class Resource
    {
        /// <summary>
        /// Within each nested class the ids share their upper four hex digits, and the lower four
        /// count up from zero in the order of the names compared without case. Each class has its
        /// own upper digits, so no id repeats across classes. Because Array is declared inside
        /// Resource, it hides System.Array for code in this class, which must write System.Array to
        /// reach the framework type.
        /// </summary>
        public static class Array
        {
            /// <summary>
            /// Being const, each value is copied into the code that reads it when that code is
            /// compiled, so a changed id holds only where the using code is rebuilt. Const is also
            /// what lets these ids appear in switch labels and attribute arguments.
            /// </summary>
            public const int mapprofile_array = 0x7f030000;
            public const int vprs_minutes_array = 0x7f030001;
        }

        /// <summary>
        /// Dimension ids follow the same rule: line, line_offset, linehairline and text count up
        /// from zero, with line_offset before linehairline because the underscore sorts before
        /// letters.
        /// </summary>
        public static class Dimension
        {
            public const int line = 0x7f050000;
            public const int line_offset = 0x7f050001;
            public const int linehairline = 0x7f050002;
            public const int text = 0x7f050003;
        }

        /// <summary>
        /// The drawables are numbered in name order without case, as in the other classes:
        /// battery_good 0, battery_low 1, notavailable 2, userlocator 3 and userlocator_recording 4
        /// in the lower digits.
        /// </summary>
        public static class Drawable
        {
            public const int battery_good = 0x7f060000;
            public const int battery_low = 0x7f060001;
            public const int notavailable = 0x7f060002;
            public const int userlocator = 0x7f060003;
            public const int userlocator_recording = 0x7f060004;
        }

        /// <summary>
        /// MainActivity looks these view ids up with FindViewById. It reads mapView,
        /// txtBeaconStatus and txtTrackerStatus on creation, and the txtPoi fields and the two VPRS
        /// type buttons in AddPoint; SelectDriveActivity fills layoutDrives. Renaming an id here
        /// makes each code lookup of the old name fail to compile.
        /// </summary>
        public static class Id
        {
            /// <summary>
            /// Ordering ignores case, so the Beacon names with a capital B come before btn_close.
            /// btn_close comes before btnActivate because the underscore sorts before letters once
            /// both are lower case.
            /// </summary>
            public const int BeaconCasSite = 0x7f080000;
            public const int BeaconCheckin = 0x7f080001;
            public const int BeaconEvidence = 0x7f080002;
            public const int BeaconMessage = 0x7f080003;
            public const int BeaconSignIn = 0x7f080004;
            public const int BeaconSOS = 0x7f080005;
            public const int BeaconTrack = 0x7f080006;
            public const int btn_close = 0x7f080007;
            public const int btnActivate = 0x7f080008;
            public const int btnBeaconClearDatabase = 0x7f080009;
            public const int btnClearDatabase = 0x7f08000a;
            public const int btnSaveBeaconSettings = 0x7f08000b;
            public const int btnSaveTrackerSettings = 0x7f08000c;
            public const int btnSaveVPRSSettings = 0x7f08000d;
            public const int btnSelectNewDrive = 0x7f08000e;
            public const int btnSyncNow = 0x7f08000f;
            public const int btnSyncNowAndClose = 0x7f080010;
            public const int btnTrackerStartStop = 0x7f080011;
            public const int cb_IconFill = 0x7f080012;
            public const int chkEnhLabel = 0x7f080013;
            public const int chkLock = 0x7f080014;
            public const int edit_deviceName = 0x7f080015;
            public const int edit_lineOpacity = 0x7f080016;
            public const int edit_trailWidth = 0x7f080017;
            public const int ExplorerButtonActivation = 0x7f080018;
            public const int ExplorerButtonSynchronise = 0x7f080019;
            public const int ExplorerItemsLinerLayout = 0x7f08001a;
            public const int file_sync_button_cancel = 0x7f08001b;
            public const int file_sync_button_sync = 0x7f08001c;
            public const int file_sync_error_count = 0x7f08001d;
            public const int file_sync_file_progress = 0x7f08001e;
            public const int file_sync_file_progress_bar = 0x7f08001f;
            public const int file_sync_files = 0x7f080020;
            public const int file_sync_total_progress = 0x7f080021;
            public const int file_sync_total_progress_bar = 0x7f080022;
            public const int imageView_marker = 0x7f080023;
            public const int IndeterminateBar = 0x7f080024;
            public const int layoutDevices = 0x7f080025;
            public const int layoutDrives = 0x7f080026;
            public const int LocationInfo = 0x7f080027;
            public const int mapView = 0x7f080028;
            public const int pbLoading = 0x7f080029;
            public const int positions_layout = 0x7f08002a;
            public const int positions_table_layout = 0x7f08002b;
            public const int rb_interval = 0x7f08002c;
            public const int rb_location = 0x7f08002d;
            public const int rbOS10FigGridRef = 0x7f08002e;
            public const int rbOS6FigGridRef = 0x7f08002f;
            public const int rbOS8FigGridRef = 0x7f080030;
            public const int rbOSI10FigGridRef = 0x7f080031;
            public const int rbOSI6FigGridRef = 0x7f080032;
            public const int rbOSI8FigGridRef = 0x7f080033;
            public const int rbOSING = 0x7f080034;
            public const int rbOSNG = 0x7f080035;
            public const int rbSyncEveryMin = 0x7f080036;
            public const int rbSyncManually = 0x7f080037;
            public const int rbSyncOnSave = 0x7f080038;
            /// <summary>
            /// There is no id for a first VPRS type. AddPoint takes type 2 or 3 from these buttons
            /// when one is checked and type 1 when neither is, so a point saved with no button
            /// checked gets 1.
            /// </summary>
            public const int rbVPRSType2 = 0x7f080039;
            public const int rbVPRSType3 = 0x7f08003a;
            public const int rbWGS84 = 0x7f08003b;
            public const int spinner_lineStyle = 0x7f08003c;
            public const int spinnerMapProfile = 0x7f08003d;
            public const int spinnerMins = 0x7f08003e;
            public const int text_lineColor = 0x7f08003f;
            public const int trackerDevicesTable = 0x7f080040;
            public const int txtActDeviceName = 0x7f080041;
            public const int txtActEmail = 0x7f080042;
            public const int txtActPassword = 0x7f080043;
            /// <summary>
            /// This view and txtTrackerStatus are stored in PUB.BeaconStatus and PUB.TrackerStatus
            /// when MainActivity is created.
            /// </summary>
            public const int txtBeaconStatus = 0x7f080044;
            public const int txtDeviceId = 0x7f080045;
            public const int txtDriveInfo = 0x7f080046;
            public const int txtInterval = 0x7f080047;
            public const int txtOkMsg = 0x7f080048;
            public const int txtPin = 0x7f080049;
            public const int txtPoiAddress = 0x7f08004a;
            public const int txtPoiContactName = 0x7f08004b;
            public const int txtPoiEmail = 0x7f08004c;
            public const int txtPoiInformation = 0x7f08004d;
            public const int txtPoiName = 0x7f08004e;
            public const int txtPoiNote = 0x7f08004f;
            /// <summary>
            /// AddPoint accepts an empty occupants text. Otherwise, with any plus signs removed,
            /// the text must parse as a short, so "3+" passes as 3 and "40000" fails as too large
            /// for a short.
            /// </summary>
            public const int txtPoiOccupants = 0x7f080050;
            public const int txtPoiPhone = 0x7f080051;
            public const int txtPoiPostCode = 0x7f080052;
            public const int txtTrackerHistory = 0x7f080053;
            public const int txtTrackerInterval = 0x7f080054;
            public const int txtTrackerPassword = 0x7f080055;
            public const int txtTrackerStatus = 0x7f080056;
            public const int txtTrackerUsername = 0x7f080057;
            public const int txtTrackingMode = 0x7f080058;
            public const int txtUser = 0x7f080059;
            public const int txtVersion = 0x7f08005a;
        }

        /// <summary>
        /// main is the map screen's layout and select_drive the drive list's. The Add Point dialog
        /// uses add_vprs_point when the IncidentType setting equals "VPRS" and add_point otherwise.
        /// </summary>
        public static class Layout
        {
            public const int About = 0x7f0b0000;
            public const int activation = 0x7f0b0001;
            public const int add_point = 0x7f0b0002;
            public const int add_vprs_point = 0x7f0b0003;
            public const int BeaconSettings = 0x7f0b0004;
            public const int device_edit = 0x7f0b0005;
            public const int Devices = 0x7f0b0006;
            public const int explorer_items = 0x7f0b0007;
            public const int file_sync = 0x7f0b0008;
            public const int FullScreenActivity = 0x7f0b0009;
            public const int main = 0x7f0b000a;
            public const int positions = 0x7f0b000b;
            public const int select_drive = 0x7f0b000c;
            public const int Settings = 0x7f0b000d;
            public const int TrackerSettings = 0x7f0b000e;
            public const int VPRSSettings = 0x7f0b000f;
        }

        public static class Menu
        {
            public const int popup_menu = 0x7f0c0000;
        }

        public static class Mipmap
        {
            public const int ic_action_more = 0x7f0d0000;
        }

        public static class Style
        {
            public const int AppTheme = 0x7f100000;
            public const int theme_black = 0x7f100001;
            public const int Theme_Braririo_Dark = 0x7f100002;
            public const int Theme_DarkNoActionBar = 0x7f100003;
        }

        /// <summary>Attribute arrays that the colour picker library reads; none are used here.</summary>
        public static class Styleable
        {
            /// <summary>
            /// Each array has length zero, so any index into one is out of range.
            /// </summary>
            public static int[] ActionBar = new int[0];
            public static int[] ActionBarLayout = new int[0];
            public static int[] ActionMenuItemView = new int[0];
            public static int[] ActionMenuView = new int[0];
            public static int[] ActionMode = new int[0];
            public static int[] ActivityChooserView = new int[0];
            public static int[] AlertDialog = new int[0];
            public static int[] AppCompatImageView = new int[0];
            public static int[] AppCompatTextView = new int[0];
            public static int[] AppCompatTheme = new int[0];
            public static int[] ButtonBarLayout = new int[0];
            public static int[] CheckBoxPreference = new int[0];
            public static int[] ColorPanelView = new int[0];
            public static int[] ColorPickerView = new int[0];
            public static int[] ColorPreference = new int[0];
            public static int[] CompoundButton = new int[0];
            public static int[] DialogPreference = new int[0];
            public static int[] DrawerArrowToggle = new int[0];
            public static int[] LinearLayoutCompat = new int[0];
            public static int[] LinearLayoutCompat_Layout = new int[0];
            public static int[] ListPopupWindow = new int[0];
            public static int[] ListPreference = new int[0];
            public static int[] MenuGroup = new int[0];
            /// <summary>
            /// This MenuItem is an int array, unrelated to MainActivity's MenuItem string constant,
            /// which is a separate member of that class.
            /// </summary>
            public static int[] MenuItem = new int[0];
            public static int[] MenuView = new int[0];
            public static int[] MultiSelectListPreference = new int[0];
            public static int[] PopupWindow = new int[0];
            public static int[] PopupWindowBackgroundState = new int[0];
            public static int[] Preference = new int[0];
            public static int[] PreferenceFragmentCompat = new int[0];
            public static int[] PreferenceGroup = new int[0];
            public static int[] PreferenceImageView = new int[0];
            public static int[] PreferenceTheme = new int[0];
            public static int[] RecyclerView = new int[0];
            public static int[] SearchView = new int[0];
            public static int[] Spinner = new int[0];
            public static int[] SwitchCompat = new int[0];
            public static int[] SwitchPreferenceCompat = new int[0];
            public static int[] TextAppearance = new int[0];
            public static int[] Toolbar = new int[0];
            /// <summary>
            /// View and Spinner here are int array fields that share their names with the Android
            /// widget types, so inside Resource.Styleable the bare names View and Spinner mean
            /// these fields.
            /// </summary>
            public static int[] View = new int[0];
            public static int[] ViewBackgroundHelper = new int[0];
            public static int[] ViewStubCompat = new int[0];
        }
    }
}
