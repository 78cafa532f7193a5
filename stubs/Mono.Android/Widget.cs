// Stand-in for Android.Widget of Mono.Android: the widgets, adapters, toasts and popup menus the app
// uses, with the behaviour it relies on (checked state, radio groups, spinner selection, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Android throws CalledFromWrongThreadException, a subclass of AndroidRuntimeException,
        /// and only for views attached to a window; this stub checks any view that has a parent.
        /// </summary>
        public string Text
        {
            get => text;
            set
            {
                // As Android: a view in a view tree is touched only on the UI thread.
                if (Parent != null && !Host.OnUiThread)
                    throw new Android.Util.AndroidRuntimeException("Only the original thread that created a view hierarchy can touch its views.");
                text = value ?? "";
            }
        }

        public string Hint { get; set; }
        /// <summary>The colour given with SetTextColor (ARGB); 0 until one is given.</summary>
        public int CurrentTextColor { get; private set; }

        /// <summary>
        /// Before a colour is set, Android reports the theme's text colour rather than 0.
        /// </summary>
        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        /// <summary>
        /// Ignored by this stub; Android uses the colour for the selection highlight.
        /// </summary>
        public void SetHighlightColor(Color color)
        {
        }

        /// <summary>
        /// Ignored here; Android limits the text to this many lines.
        /// </summary>
        public void SetMaxLines(int maxLines)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>A change fires CheckedChange; a radio button then unchecks the others of its RadioGroup.</summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (value == isChecked)
                {
                    return;
                }
                isChecked = value;
                Changed();
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                if (value && this is RadioButton radio && Parent is RadioGroup group)
                {
                    group.CheckOnly(radio);
                }
            }
        }

        internal virtual void Changed()
        {
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>A tap toggles first, then runs the click handlers.</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        /// <summary>A tap checks a radio button but never unchecks it.</summary>
        public override void Toggle()
        {
            Checked = true;
        }
    }

    public class ToggleButton : CompoundButton
    {
        private string textOn = "ON", textOff = "OFF";

        public ToggleButton(Context context) : base(context)
        {
            Changed();
        }

        public string TextOn
        {
            get => textOn;
            set { textOn = value; Changed(); }
        }

        public string TextOff
        {
            get => textOff;
            set { textOff = value; Changed(); }
        }

        /// <summary>The text follows the checked state.</summary>
        internal override void Changed()
        {
            Text = Checked ? textOn : textOff;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>The drawable's name, or the bitmap's size (for the device's screen).</summary>
        internal string Image;

        public void SetImageResource(int resId)
        {
            Image = Host.ResourceName(resId);
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Image = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height;
        }

        /// <summary>
        /// Ignored here; Android tints the image with the colour.
        /// </summary>
        public void SetColorFilter(Color color)
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public int Max { get; set; } = 100;
        public int Progress { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        /// <summary>A checked radio button added to the group unchecks the others.</summary>
        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is RadioButton r && r.Checked)
            {
                CheckOnly(r);
            }
        }

        internal void CheckOnly(RadioButton button)
        {
            foreach (var other in Children.OfType<RadioButton>().Where(o => o != button && o.Checked).ToList())
            {
                other.Checked = false;
            }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract object GetItem(int position);

        public virtual long GetItemId(int position)
        {
            return position;
        }
    }

    public class ArrayAdapter : BaseAdapter
    {
        private readonly IList items;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            items = objects;
        }

        /// <summary>The string-array of values/arrays.xml.</summary>
        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
        {
            return new ArrayAdapter(context, textViewResId, Host.StringArray(textArrayResId));
        }

        public override int Count => items.Count;

        public override object GetItem(int position)
        {
            return items[position];
        }

        public int GetPosition(object item)
        {
            return items.IndexOf(item);
        }

        /// <summary>
        /// Ignored here; Android uses this layout for the spinner's drop-down rows.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, (IList)objects)
        {
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        private BaseAdapter adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemClickEventArgs : ItemSelectedEventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                SetSelection(Count > 0 ? 0 : -1);
            }
        }

        public int Count => adapter?.Count ?? 0;
        public int SelectedItemPosition { get; private set; } = -1;
        public object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? adapter.GetItem(SelectedItemPosition) : null;

        public object GetItemAtPosition(int position)
        {
            return adapter?.GetItem(position);
        }

        public virtual void SetSelection(int position)
        {
            SelectedItemPosition = position;
        }
    }

    /// <summary>ItemSelected fires after the selection settles (a posted check, as Android's layout pass does), once per change.</summary>
    public class Spinner : AdapterView
    {
        private int notified = -1;
        private bool checkPosted;

        public Spinner(Context context) : base(context)
        {
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>A negative position keeps the current choice, as Android's layout pass does.</summary>
        public override void SetSelection(int position)
        {
            if (position < 0 && Count > 0)
            {
                return;
            }
            base.SetSelection(position);
            if (checkPosted)
            {
                return;
            }
            checkPosted = true;
            Host.Post(() =>
            {
                checkPosted = false;
                int p = SelectedItemPosition;
                if (p != notified && p >= 0 && p < Count)
                {
                    notified = p;
                    // Android passes the selected row's view and the adapter's item id for that
                    // row; this stub passes no view and the position as the id.
                    ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, p, p));
                }
            }, 0);
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    /// <summary>A shown toast's text goes to Host.Toasts.</summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The context and duration are ignored here and nothing is displayed, while Android shows
        /// the text for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            lock (Host.Toasts)
            {
                Host.Toasts.Add(text);
            }
        }
    }

    /// <summary>A shown popup is Host.Popup until an item is clicked or it is dismissed.</summary>
    public class PopupMenu : Java.Lang.Object
    {
        private readonly Menu menu = new Menu();

        public PopupMenu(Context context, View anchor)
        {
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;

        public IMenu Menu => menu;

        public void Inflate(int menuRes)
        {
            Host.InflateMenu(menuRes, menu);
        }

        public void Show()
        {
            Host.Popup = this;
        }

        public void Dismiss()
        {
            if (Host.Popup == this)
            {
                Host.Popup = null;
                DismissEvent?.Invoke(this, new DismissEventArgs(this));
            }
        }

        /// <summary>Runs the item's click handler, then dismisses the popup.</summary>
        public void Click(string title)
        {
            var item = menu.Find(title);
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
            Dismiss();
        }

        internal string Describe()
        {
            return menu.Describe();
        }
    }
}
