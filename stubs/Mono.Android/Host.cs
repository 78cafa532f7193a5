// Stand-in for the Android OS and device around the app (no Android API has this class): the UI thread's
// message queue, the activity stack, the app's resources, the device's GPS, battery, network and
// storage, and what the device program and tests use to see and touch the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class Host
    {
        private static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        private static readonly object gate = new object();
        private static readonly List<Tuple<long, Action>> queue = new List<Tuple<long, Action>>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static long lastPost;
        private static Thread uiThread;
        private static readonly List<Activity> stack = new List<Activity>();
        private static Type resourceType;
        private static readonly Dictionary<string, Dictionary<int, string>> resourceNames = new Dictionary<string, Dictionary<int, string>>();
        private static readonly Dictionary<string, XElement> values = new Dictionary<string, XElement>();

        internal static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        internal static readonly List<ILocationListener> LocationListeners = new List<ILocationListener>();
        internal static readonly Dictionary<string, object> Services = new Dictionary<string, object>
        {
            { Context.LocationService, new LocationManager() },
            { Context.PowerService, new Android.OS.PowerManager() },
            { Context.InputMethodService, new Android.Views.InputMethods.InputMethodManager() },
            { Context.ConnectivityService, new Android.Net.ConnectivityManager() }
        };
        internal static Location LastLocation;
        internal static string PackageName, VersionName;

        public static Assembly App { get; private set; }
        /// <summary>The folder holding the app's Resources/, Assets/ and Properties/AndroidManifest.xml.</summary>
        public static string AppDir { get; private set; }
        public static Activity Current => stack.LastOrDefault();
        public static IReadOnlyList<Activity> Stack => stack.ToList();
        /// <summary>Texts of the shown toasts, in order.</summary>
        public static List<string> Toasts { get; } = new List<string>();
        /// <summary>The dialog on top, or null.</summary>
        public static AlertDialog Dialog
        {
            get { lock (Dialogs) return Dialogs.LastOrDefault(); }
        }
        /// <summary>Intents with an action, handed to outside apps.</summary>
        public static List<Intent> SentIntents { get; } = new List<Intent>();
        public static PopupMenu Popup { get; internal set; }
        /// <summary>Set by a shown colour picker; the device calls it with the chosen ARGB colour.</summary>
        public static Action<int> ColorChooser { get; set; }
        public static int BatteryLevel { get; set; } = 100;
        public static bool NetworkOn { get; set; } = true;
        public static List<string> StorageDirs { get; } = new List<string>();
        public static int ScreenWidth { get; set; } = 720;
        public static int ScreenHeight { get; set; } = 1280;

        internal static bool OnUiThread => Thread.CurrentThread == uiThread;

        /// <summary>The calling thread becomes the UI thread.</summary>
        public static void Init(Assembly app, string appDir)
        {
            App = app;
            AppDir = appDir;
            uiThread = Thread.CurrentThread;
            values.Clear();
            resourceNames.Clear();
            resourceType = Types().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedType("Layout") != null);
            // As Xamarin's runtime does at start: the app hands its libraries their resource ids.
            resourceType?.GetMethod("UpdateIdValues")?.Invoke(null, null);
            foreach (var kind in resourceType?.GetNestedTypes() ?? new Type[0])
            {
                resourceNames[kind.Name] = kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int))
                    .GroupBy(f => (int)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);
            }
            string manifest = System.IO.Path.Combine(appDir, "Properties", "AndroidManifest.xml");
            var root = File.Exists(manifest) ? XDocument.Load(manifest).Root : null;
            PackageName = (string)root?.Attribute("package") ?? app.GetName().Name.ToLowerInvariant();
            VersionName = (string)root?.Attribute(A + "versionName");
            Application.Context = new Application { BaseContext = new Context() };
            Reset();
        }

        /// <summary>Back to a fresh device: no activities, queue, toasts, dialogs, sent intents or location listeners.</summary>
        public static void Reset()
        {
            lock (gate)
            {
                queue.Clear();
            }
            stack.Clear();
            lock (Toasts)
            {
                Toasts.Clear();
            }
            lock (Dialogs)
            {
                Dialogs.Clear();
            }
            lock (LocationListeners)
            {
                LocationListeners.Clear();
            }
            SentIntents.Clear();
            Popup = null;
            LastLocation = null;
            ColorChooser = null;
            BatteryLevel = 100;
            NetworkOn = true;
            StorageDirs.Clear();
            string home = System.Environment.GetEnvironmentVariable("HOME") ?? "";
            StorageDirs.Add(System.IO.Path.Combine(home, "storage", "emulated", "0", "Android", "data", PackageName, "files"));
            // A removable card, when the folder $HOME/storage/sdcard1 exists: the app's folder on it.
            string card = System.IO.Path.Combine(home, "storage", "sdcard1");
            if (System.IO.Directory.Exists(card))
                StorageDirs.Add(System.IO.Path.Combine(card, "Android", "data", PackageName, "files"));
        }

        internal static void Post(Action action, long delayMillis)
        {
            lock (gate)
            {
                lastPost = clock.ElapsedMilliseconds;
                long due = lastPost + Math.Max(delayMillis, 0);
                int i = queue.FindIndex(q => q.Item1 > due);
                queue.Insert(i < 0 ? queue.Count : i, Tuple.Create(due, action));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs posted work on this (the UI) thread until nothing was posted or run for idleMillis, or maxMillis passed. A throwing item propagates; the rest stay queued.</summary>
        public static void RunUntilIdle(int idleMillis = 300, int maxMillis = 60000)
        {
            long start = clock.ElapsedMilliseconds, idleSince = start;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    long now = clock.ElapsedMilliseconds;
                    idleSince = Math.Max(idleSince, lastPost);
                    if (now - start >= maxMillis)
                    {
                        return;
                    }
                    if (queue.Count > 0 && queue[0].Item1 <= now)
                    {
                        next = queue[0].Item2;
                        queue.RemoveAt(0);
                    }
                    else if (now - idleSince >= idleMillis)
                    {
                        return;
                    }
                    else
                    {
                        long until = Math.Min(idleSince + idleMillis, start + maxMillis);
                        if (queue.Count > 0)
                        {
                            until = Math.Min(until, queue[0].Item1);
                        }
                        Monitor.Wait(gate, (int)Math.Max(1, until - now));
                    }
                }
                if (next != null)
                {
                    next();
                    idleSince = clock.ElapsedMilliseconds;
                }
            }
        }

        /// <summary>Creates the activity marked MainLauncher, runs the queue until idle, returns Current.</summary>
        public static Activity StartMainLauncher()
        {
            var type = Types().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && ((ActivityAttribute)Attribute.GetCustomAttribute(t, typeof(ActivityAttribute)))?.MainLauncher == true)
                ?? throw new InvalidOperationException("no activity with MainLauncher = true");
            Launch(new Intent(Application.Context, type));
            RunUntilIdle();
            return Current;
        }

        internal static void StartActivity(Intent intent)
        {
            // An intent without a component is only recorded, unlike Android, which resolves it
            // against intent filters, including the app's own, or throws
            // ActivityNotFoundException.
            if (intent.Component == null)
            {
                lock (SentIntents)
                {
                    SentIntents.Add(intent);
                }
                return;
            }
            Post(() => Launch(intent), 0);
        }

        private static void Launch(Intent intent)
        {
            if ((intent.Flags & ActivityFlags.ClearTask) != 0)
            {
                while (stack.Count > 0)
                {
                    var a = Current;
                    stack.Remove(a);
                    Destroyed(a);
                }
            }
            var below = Current;
            below?.Pause();
            Activity activity;
            try
            {
                activity = (Activity)Activator.CreateInstance(intent.Component);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            stack.Add(activity);
            activity.Create(intent);
            below?.Stop();
        }

        /// <summary>A finished activity leaves the stack; the one below comes back first.</summary>
        internal static void Remove(Activity activity)
        {
            if (!stack.Contains(activity))
            {
                return;
            }
            bool top = activity == Current;
            activity.Pause();
            stack.Remove(activity);
            if (top)
            {
                Current?.Restart();
            }
            Destroyed(activity);
        }

        private static void Destroyed(Activity activity)
        {
            activity.Destroy();
            lock (Dialogs)
            {
                Dialogs.RemoveAll(d => d.Owner == activity);
            }
        }

        /// <summary>A cancelable dialog or a popup is dismissed first; otherwise the activity's OnBackPressed.</summary>
        public static void Back()
        {
            var dialog = Dialog;
            if (dialog != null)
            {
                if (dialog.Cancelable)
                {
                    dialog.Dismiss();
                }
            }
            else if (Popup != null)
            {
                Popup.Dismiss();
            }
            else
            {
                Current?.OnBackPressed();
            }
        }

        public static void ClickMenu(string title)
        {
            var activity = Current;
            var menu = activity?.OptionsMenu ?? throw new InvalidOperationException("no options menu");
            activity.OnMenuItemSelected(0, menu.Find(title));
        }

        public static void SelectTab(string label)
        {
            var bar = Current?.ActionBar ?? throw new InvalidOperationException("no activity");
            bar.SelectTab(bar.Tabs.FirstOrDefault(t => t.Text == label) ?? throw new InvalidOperationException("no tab " + label));
        }

        /// <summary>A GPS fix: the last known location, delivered to every registered listener on the UI thread.</summary>
        public static void SetLocation(double lat, double lon, float accuracy = 5, double altitude = 0, float speed = 0)
        {
            var location = new Location(LocationManager.GpsProvider)
            {
                Latitude = lat,
                Longitude = lon,
                Accuracy = accuracy,
                Altitude = altitude,
                Speed = speed,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            LastLocation = location;
            lock (LocationListeners)
            {
                foreach (var listener in LocationListeners)
                {
                    Post(() =>
                    {
                        if (LocationListeners.Contains(listener))
                        {
                            listener.OnLocationChanged(location);
                        }
                    }, 0);
                }
            }
        }

        // ---- the app's resources ----

        private static IEnumerable<Type> Types()
        {
            try
            {
                return App.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static string Name(int id, string kind)
        {
            return resourceNames.TryGetValue(kind, out var names) && names.TryGetValue(id, out var name) ? name : null;
        }

        private static string Require(int id, string kind)
        {
            return Name(id, kind) ?? throw new InvalidOperationException("Resources.NotFoundException: no Resource." + kind + " 0x" + id.ToString("x8"));
        }

        /// <summary>Resource.Id.name, or -1.</summary>
        private static int IdOf(string name)
        {
            return resourceType?.GetNestedType("Id")?.GetField(name)?.GetValue(null) as int? ?? -1;
        }

        /// <summary>Resources/folder/name.ext, or its lower-case name.</summary>
        private static string ResourceFile(string folder, string name, string ext)
        {
            // Only the unqualified Resources/folder is searched, unlike Android, which also picks
            // from density or locale variants such as drawable-hdpi.
            string dir = System.IO.Path.Combine(AppDir, "Resources", folder), file = System.IO.Path.Combine(dir, name + ext);
            return File.Exists(file) ? file : System.IO.Path.Combine(dir, name.ToLowerInvariant() + ext);
        }

        private static XElement Values(string file)
        {
            lock (values)
            {
                if (!values.TryGetValue(file, out var root))
                {
                    // Each kind of value is looked up only in its own fixed file
                    // (values/dimens.xml, values/arrays.xml), unlike Android, which merges every
                    // XML file under values whatever its name.
                    values[file] = root = XDocument.Load(System.IO.Path.Combine(AppDir, "Resources", "values", file + ".xml")).Root;
                }
                return root;
            }
        }

        private static XElement Value(string file, string element, string name)
        {
            return Values(file).Elements(element).FirstOrDefault(e => (string)e.Attribute("name") == name)
                ?? throw new InvalidOperationException("Resources.NotFoundException: no " + element + " " + name + " in values/" + file + ".xml");
        }

        internal static string ResourceName(int id)
        {
            return Name(id, "Drawable") ?? Name(id, "Mipmap") ?? "0x" + id.ToString("x8");
        }

        internal static string DrawableFile(int id)
        {
            string name = Name(id, "Drawable");
            return name != null ? ResourceFile("drawable", name, ".png") : ResourceFile("mipmap", Require(id, "Mipmap"), ".png");
        }

        internal static float Dimension(int id)
        {
            string text = Value("dimens", "dimen", Require(id, "Dimension")).Value.Trim();
            // The number is returned as written, whatever the unit, unlike Android's getDimension,
            // which scales dp and sp by the screen density; units such as pt, in and mm throw
            // here.
            var m = Regex.Match(text, @"^(-?[0-9.]+)(dp|dip|sp|px)$");
            return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : throw new InvalidOperationException("unsupported dimension " + text);
        }

        internal static string[] StringArray(int id)
        {
            return StringArray(Require(id, "Array"));
        }

        private static string[] StringArray(string name)
        {
            return Value("arrays", "string-array", name).Elements("item").Select(i => Text(i.Value)).ToArray();
        }

        /// <summary>aapt's escapes in resource text.</summary>
        private static string Text(string s)
        {
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        internal static void InflateMenu(int menuRes, IMenu menu)
        {
            foreach (var item in XDocument.Load(ResourceFile("menu", Require(menuRes, "Menu"), ".xml")).Root.Elements("item"))
            {
                string id = (string)item.Attribute(A + "id");
                // Only id and title are read, with group and order always 0; icon, showAsAction
                // and nested submenus are ignored, unlike Android's MenuInflater.
                menu.Add(0, id == null ? 0 : Math.Max(IdOf(id.Substring(id.IndexOf('/') + 1)), 0), 0, (string)item.Attribute(A + "title"));
            }
        }

        /// <summary>Builds Resources/layout/&lt;name of the id in Resource.Layout&gt;.xml.</summary>
        internal static View InflateLayout(Context context, int layoutId)
        {
            return Build(context, XDocument.Load(ResourceFile("layout", Require(layoutId, "Layout"), ".xml")).Root);
        }

        /// <summary>
        /// Custom views get an attribute set with nothing in it, unlike Android, which passes the
        /// tag's own attributes.
        /// </summary>
        private class XmlAttributes : IAttributeSet
        {
        }

        private static View Build(Context context, XElement e)
        {
            string tag = e.Name.LocalName;
            var type = tag.Contains('.') ? App.GetType(tag) : typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
            if (type == null || !typeof(View).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new InvalidOperationException("InflateException: no view class " + tag);
            }
            View view;
            try
            {
                view = (View)(tag.Contains('.') ? Activator.CreateInstance(type, context, new XmlAttributes()) : Activator.CreateInstance(type, context));
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            string Attr(string name) => (string)e.Attribute(A + name);
            string id = Attr("id");
            if (id != null)
            {
                view.IdName = id.Substring(id.IndexOf('/') + 1);
                view.Id = IdOf(view.IdName);
            }
            if (view is TextView text)
            {
                // A reference such as @string/name is shown as written, unlike Android, which puts
                // in the string resource.
                text.Text = Text(Attr("text") ?? "");
                text.Hint = Attr("hint") == null ? null : Text(Attr("hint"));
            }
            if (view is ToggleButton toggle)
            {
                toggle.TextOn = Attr("textOn") ?? toggle.TextOn;
                toggle.TextOff = Attr("textOff") ?? toggle.TextOff;
            }
            if (view is CompoundButton button)
            {
                button.Checked = Attr("checked") == "true";
            }
            view.Enabled = Attr("enabled") != "false";
            view.Visibility = Attr("visibility") == "gone" ? ViewStates.Gone : Attr("visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (view is AdapterView list && Attr("entries") is string entries)
            {
                list.Adapter = new ArrayAdapter(context, 0, StringArray(entries.Substring(entries.IndexOf('/') + 1)));
            }
            foreach (var child in e.Elements())
            {
                ((ViewGroup)view).AddView(Build(context, child));
            }
            return view;
        }

        // ---- seeing and touching the screen ----

        internal static IEnumerable<View> Tree(View root)
        {
            yield return root;
            if (root is ViewGroup group)
            {
                foreach (var v in group.Children.ToList().SelectMany(Tree))
                {
                    yield return v;
                }
            }
        }

        /// <summary>The current activity's views depth first, then the shown dialog's custom view.</summary>
        public static List<View> ListViews()
        {
            var views = Current?.Content == null ? new List<View>() : Tree(Current.Content).ToList();
            var dialogView = Dialog?.View;
            if (dialogView != null)
            {
                views.AddRange(Tree(dialogView));
            }
            return views;
        }

        /// <summary>"@idName", "exact text" (quoted or not) or "#index" in ListViews(); null when none.</summary>
        public static View FindView(string spec)
        {
            var views = ListViews();
            if (spec.StartsWith("#"))
            {
                return int.TryParse(spec.Substring(1), out int i) && i >= 0 && i < views.Count ? views[i] : null;
            }
            Func<View, bool> match;
            if (spec.StartsWith("@"))
            {
                string name = spec.Substring(1);
                int id = IdOf(name);
                match = v => (id != -1 && v.Id == id) || v.IdName == name;
            }
            else
            {
                string text = spec.Length > 1 && spec[0] == '"' && spec[spec.Length - 1] == '"' ? spec.Substring(1, spec.Length - 2) : spec;
                match = v => (v as TextView)?.Text == text;
            }
            return views.Where(match).OrderBy(v => v.IsShown ? 0 : 1).FirstOrDefault();
        }

        private static void Touchable(View view)
        {
            if (!view.IsShown)
            {
                throw new InvalidOperationException("view is not shown");
            }
            if (!view.Enabled)
            {
                throw new InvalidOperationException("view is disabled");
            }
        }

        /// <summary>A touch: a check box, radio or toggle button toggles first, then Click fires.</summary>
        public static void Tap(View view)
        {
            Touchable(view);
            view.PerformClick();
        }

        public static void LongTap(View view)
        {
            Touchable(view);
            view.PerformLongClick();
        }

        /// <summary>Replaces an EditText's text.</summary>
        public static void Type(View view, string text)
        {
            Touchable(view);
            (view as EditText ?? throw new InvalidOperationException("not an EditText")).Text = text;
        }

        /// <summary>A spinner's choice (ItemSelected follows from the queue) or a list's item click.</summary>
        public static void Select(View view, int position)
        {
            Touchable(view);
            var list = view as AdapterView ?? throw new InvalidOperationException("not a Spinner or ListView");
            if (position < 0 || position >= list.Count)
            {
                throw new InvalidOperationException("no position " + position + " of " + list.Count);
            }
            if (list is ListView listView)
            {
                listView.PerformItemClick(null, position, position);
            }
            else
            {
                list.SetSelection(position);
            }
        }

        /// <summary>Gives the view this size (OnSizeChanged when it changes).</summary>
        public static void Layout(View view, int width, int height)
        {
            view.SetSize(width, height);
        }

        /// <summary>Draws the first view of the current screen whose class overrides OnDraw, on white, at w x h (default the screen), into a PNG file; false when there is none.</summary>
        public static bool Shot(string file, int w = 0, int h = 0)
        {
            var view = ListViews().FirstOrDefault(v => v.GetType().GetMethod("OnDraw", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Canvas) }, null).DeclaringType != typeof(View));
            if (view == null)
            {
                return false;
            }
            Layout(view, w > 0 ? w : ScreenWidth, h > 0 ? h : ScreenHeight);
            using (var bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888))
            {
                using (var canvas = new Canvas(bitmap))
                {
                    canvas.DrawColor(Color.White);
                    view.Draw(canvas);
                }
                using (var stream = File.Create(file))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                }
            }
            return true;
        }

        /// <summary>The title, tabs and options menu; one line per view (index, type, id, text, state); the dialog, the popup, and the toasts since the last call (then forgotten).</summary>
        public static string DescribeScreen()
        {
            var s = new StringBuilder();
            var activity = Current;
            if (activity == null)
            {
                s.AppendLine("no activity");
            }
            else
            {
                s.AppendLine(activity.Title + " (" + activity.GetType().Name + ")");
                var bar = activity.ActionBar;
                if (bar.Tabs.Count > 0)
                {
                    s.AppendLine("tabs: " + string.Join(" | ", bar.Tabs.Select(t => t == bar.SelectedTab ? "[" + t.Text + "]" : t.Text)));
                }
                if (activity.OptionsMenu?.Items.Count > 0)
                {
                    s.AppendLine("menu: " + activity.OptionsMenu.Describe());
                }
            }
            var views = ListViews();
            for (int i = 0; i < views.Count; i++)
            {
                s.AppendLine(Describe(i, views[i]));
            }
            var dialog = Dialog;
            if (dialog != null)
            {
                s.AppendLine("dialog: " + dialog.Title + (dialog.Message == null ? "" : " - " + dialog.Message.Replace("\n", "\\n")) + " " + string.Join(" ", dialog.Buttons.Select(b => "[" + b + "]")));
            }
            if (Popup != null)
            {
                s.AppendLine("popup: " + Popup.Describe());
            }
            lock (Toasts)
            {
                Toasts.ForEach(t => s.AppendLine("toast: " + t));
                Toasts.Clear();
            }
            return s.ToString();
        }

        private static string Describe(int index, View v)
        {
            int depth = 0;
            for (var p = v.Parent; p != null; p = p.Parent)
            {
                depth++;
            }
            var s = new StringBuilder("#" + index + " " + new string(' ', 2 * depth) + v.GetType().Name);
            string id = v.IdName ?? Name(v.Id, "Id");
            if (id != null)
            {
                s.Append(" @" + id);
            }
            if (v is TextView t)
            {
                s.Append(t.Text.Length > 0 ? " \"" + t.Text.Replace("\n", "\\n") + "\"" : t.Hint != null ? " hint \"" + t.Hint + "\"" : "");
                if (t.CurrentTextColor != 0 && t.CurrentTextColor != Color.Black.ToArgb())
                {
                    s.Append(" text #" + (t.CurrentTextColor & 0xffffff).ToString("x6"));
                }
            }
            if (v is CompoundButton c)
            {
                s.Append(c.Checked ? " [x]" : " [ ]");
            }
            if (v is ImageView image && image.Image != null)
            {
                s.Append(" image " + image.Image);
            }
            if (v is ProgressBar bar)
            {
                s.Append(" " + bar.Progress + "/" + bar.Max);
            }
            if (v is Spinner spinner)
            {
                s.Append(" \"" + spinner.SelectedItem + "\" (" + spinner.SelectedItemPosition + " of " + spinner.Count + ")");
            }
            if (v is ListView list)
            {
                s.Append(" items: " + string.Join(" | ", Enumerable.Range(0, list.Count).Select(list.GetItemAtPosition)));
            }
            if (!v.Enabled)
            {
                s.Append(" disabled");
            }
            if (v.Visibility != ViewStates.Visible)
            {
                s.Append(" " + v.Visibility.ToString().ToLowerInvariant());
            }
            return s.ToString();
        }
    }
}
