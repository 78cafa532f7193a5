// Stand-in for Android.Views and Android.Views.InputMethods of Mono.Android: views and view groups,
// layout inflation, menus, the window, and the (recorded only) soft keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Center = 4
    }

    public class View : Java.Lang.Object
    {
        private int width = -1, height = -1;
        private EventHandler click;
        private EventHandler<LongClickEventArgs> longClick;
        internal Color? Background;

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The attribute set is ignored here, while Android applies the layout's XML attributes in
        /// this constructor.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        /// <summary>The id's name in its layout (for the device's screen).</summary>
        internal string IdName;
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewGroup Parent { get; internal set; }
        /// <summary>
        /// Always null in this stub; Android gives a token while the view is attached to a window.
        /// </summary>
        public IBinder WindowToken => null;
        /// <summary>
        /// A visible view with no parent counts as shown here, unlike Android, where a view not
        /// attached to a window is never shown.
        /// </summary>
        public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

        /// <summary>The size the view was laid out at (Host.Layout), else the screen's.</summary>
        public int Width => width < 0 ? Host.ScreenWidth : width;
        /// <summary>
        /// Android reports 0 for both sizes until the view has been laid out; this stub gives the
        /// screen's size instead.
        /// </summary>
        public int Height => height < 0 ? Host.ScreenHeight : height;

        public event EventHandler Click
        {
            add { click += value; Clickable = true; }
            remove { click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add { longClick += value; LongClickable = true; }
            remove { longClick -= value; }
        }

        public virtual bool PerformClick()
        {
            click?.Invoke(this, EventArgs.Empty);
            return click != null;
        }

        public bool PerformLongClick()
        {
            if (longClick == null)
            {
                return false;
            }
            var e = new LongClickEventArgs(true);
            longClick(this, e);
            return e.Handled;
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutInflater.From(context).Inflate(resource, root);
        }

        public View FindViewById(int id)
        {
            return Host.Tree(this).FirstOrDefault(v => v.Id == id && id != -1);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void SetBackgroundColor(Color color)
        {
            Background = color;
        }

        /// <summary>
        /// Padding is dropped by this stub; Android keeps it and applies it in layout.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Always true here; Android returns false when the view cannot take focus, such as when it
        /// is not focusable.
        /// </summary>
        public bool RequestFocus()
        {
            return true;
        }

        /// <summary>
        /// Nothing is shown and false comes back here; Android returns whether a registered context
        /// menu was shown.
        /// </summary>
        public bool ShowContextMenu()
        {
            return false;
        }

        public bool Post(Action action)
        {
            Host.Post(action, 0);
            return true;
        }

        /// <summary>Drawing happens when the device takes a shot (Host.Shot); a redraw request is not kept.</summary>
        public void Invalidate()
        {
        }

        public void PostInvalidate()
        {
        }

        /// <summary>
        /// The flag is ignored, so Draw always runs OnDraw; on Android a view marked will-not-draw
        /// may skip onDraw.
        /// </summary>
        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        /// <summary>The background colour, then OnDraw.</summary>
        public virtual void Draw(Canvas canvas)
        {
            if (Background.HasValue)
            {
                canvas.DrawColor(Background.Value);
            }
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        internal void SetSize(int w, int h)
        {
            int oldw = width < 0 ? 0 : width, oldh = height < 0 ? 0 : height;
            width = w;
            height = h;
            if (w != oldw || h != oldh)
            {
                OnSizeChanged(w, h, oldw, oldh);
            }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }
        }

        public int ChildCount => Children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] : null;
        }

        public virtual void AddView(View child)
        {
            if (child.Parent != null)
            {
                // Android throws IllegalStateException here; this stub throws
                // InvalidOperationException.
                throw new InvalidOperationException("The specified child already has a parent.");
            }
            Children.Add(child);
            child.Parent = this;
        }

        public void RemoveAllViews()
        {
            Children.ForEach(c => c.Parent = null);
            Children.Clear();
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        private LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        /// <summary>Builds Resources/layout/&lt;name&gt;.xml, added to root when given.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var view = Host.InflateLayout(context, resource);
            if (root == null)
            {
                return view;
            }
            root.AddView(view);
            return root;
        }
    }

    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        string TitleFormatted { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
        void SetShowAsAction(ShowAsAction actionEnum);
    }

    public interface IMenu
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
    }

    internal class MenuItem : IMenuItem
    {
        public int ItemId { get; internal set; }
        public string Title { get; private set; }
        public string TitleFormatted => Title;
        public bool IsEnabled { get; private set; } = true;
        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
            return this;
        }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public void SetShowAsAction(ShowAsAction actionEnum)
        {
        }
    }

    internal class Menu : IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem Add(string title)
        {
            return Add(0, 0, 0, title);
        }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // Group id and order are ignored, so items keep the order they were added in; Android
            // sorts items by their order.
            var item = new MenuItem { ItemId = itemId };
            Items.Add(item);
            return item.SetTitle(title);
        }

        public IMenuItem FindItem(int id)
        {
            return Items.FirstOrDefault(i => i.ItemId == id);
        }

        /// <summary>The shown, enabled item with this title; throws with the reason otherwise.</summary>
        internal MenuItem Find(string title)
        {
            var item = Items.FirstOrDefault(i => i.IsVisible && i.Title == title) ?? throw new InvalidOperationException("no menu item " + title);
            return item.IsEnabled ? item : throw new InvalidOperationException("menu item disabled: " + title);
        }

        internal string Describe()
        {
            return string.Join(" | ", Items.Where(i => i.IsVisible).Select(i => i.IsEnabled ? i.Title : i.Title + " (disabled)"));
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater()
        {
        }

        /// <summary>Adds the items of Resources/menu/&lt;name&gt;.xml.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            Host.InflateMenu(menuRes, menu);
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400
    }

    /// <summary>The window's flags are recorded only.</summary>
    public class Window : Java.Lang.Object
    {
        internal Window()
        {
        }

        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags
    {
        Forced = 2
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0
    }

    /// <summary>The soft keyboard is not shown; requests are accepted and ignored.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }
    }
}
