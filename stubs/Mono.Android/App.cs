// Stand-in for Android.App of Mono.Android: activities with their lifecycle and options menu, the
// action bar's tabs, alert dialogs and the application context.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        /// <summary>Recorded only.</summary>
        public string Theme { get; set; }
        /// <summary>Recorded only.</summary>
        public string Icon { get; set; }
    }

    public class Application : ContextWrapper
    {
        /// <summary>The application context, set by Host.Init.</summary>
        public static Context Context { get; internal set; }
    }

    public class Activity : ContextWrapper
    {
        private ActionBar actionBar;
        private string title;
        private bool resumed, stopped;
        internal View Content;
        internal Menu OptionsMenu;

        public Activity()
        {
            BaseContext = new Context();
        }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        /// <summary>
        /// Created on first use and never null, even for an activity whose theme has no action bar,
        /// where Android returns null.
        /// </summary>
        public ActionBar ActionBar => actionBar ?? (actionBar = new ActionBar());
        public Window Window { get; } = new Window();
        public MenuInflater MenuInflater { get; } = new MenuInflater();
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        /// <summary>The [Activity] Label until set.</summary>
        public string Title
        {
            get => title ?? ((ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute)))?.Label ?? GetType().Name;
            set => title = value;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>Called when the activity is created and after InvalidateOptionsMenu; false hides the menu.</summary>
        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            // The featureId is ignored, so every item goes to OnOptionsItemSelected, whereas
            // Android hands context-menu items to OnContextItemSelected.
            return OnOptionsItemSelected(item);
        }

        public void InvalidateOptionsMenu()
        {
            Host.Post(BuildMenu, 0);
        }

        /// <summary>Recorded only: the stand-in draws no theme.</summary>
        public void SetTheme(int resid)
        {
        }

        public void SetContentView(int layoutResID)
        {
            Content = Host.InflateLayout(this, layoutResID);
        }

        public View FindViewById(int id)
        {
            return Content?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        /// <summary>Runs at once on the UI thread, else is queued in order.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Host.OnUiThread)
            {
                action();
            }
            else
            {
                Host.Post(action, 0);
            }
        }

        /// <summary>The activity leaves the stack when the queue gets to it.</summary>
        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                Host.Post(() => Host.Remove(this), 0);
            }
        }

        /// <summary>
        /// Does nothing here, whereas Android makes the activity the view's context-menu listener.
        /// </summary>
        public void RegisterForContextMenu(View view)
        {
        }

        internal void Create(Intent intent)
        {
            Intent = intent;
            // Always a null bundle, so no saved instance state is ever restored, unlike Android
            // when it recreates an activity.
            OnCreate(null);
            if (IsFinishing)
            {
                stopped = true;
                return;
            }
            OnStart();
            resumed = true;
            OnResume();
            BuildMenu();
        }

        internal void Pause()
        {
            if (resumed)
            {
                resumed = false;
                OnPause();
            }
        }

        internal void Stop()
        {
            Pause();
            if (!stopped)
            {
                stopped = true;
                OnStop();
            }
        }

        internal void Destroy()
        {
            Stop();
            OnDestroy();
        }

        /// <summary>Back on top of the stack.</summary>
        internal void Restart()
        {
            if (stopped)
            {
                stopped = false;
                OnRestart();
                OnStart();
            }
            if (!resumed)
            {
                resumed = true;
                OnResume();
            }
        }

        private void BuildMenu()
        {
            var menu = new Menu();
            OptionsMenu = OnCreateOptionsMenu(menu) ? menu : null;
        }
    }

    public enum ActionBarNavigationMode
    {
        Standard,
        List,
        Tabs
    }

    public class ActionBar : Java.Lang.Object
    {
        internal readonly List<Tab> Tabs = new List<Tab>();

        internal ActionBar()
        {
        }

        public class TabEventArgs : EventArgs
        {
        }

        public class Tab : Java.Lang.Object
        {
            internal Tab()
            {
            }

            public event EventHandler<TabEventArgs> TabSelected;

            public string Text { get; private set; }
            public object Tag { get; private set; }
            public int Position { get; internal set; } = -1;

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetTag(object tag)
            {
                Tag = tag;
                return this;
            }

            internal void Selected()
            {
                TabSelected?.Invoke(this, new TabEventArgs());
            }
        }

        public ActionBarNavigationMode NavigationMode { get; set; }
        public Tab SelectedTab { get; private set; }

        public Tab NewTab()
        {
            return new Tab();
        }

        /// <summary>The first tab added becomes selected and fires TabSelected.</summary>
        public void AddTab(Tab tab)
        {
            tab.Position = Tabs.Count;
            Tabs.Add(tab);
            if (Tabs.Count == 1)
            {
                SelectTab(tab);
            }
        }

        public void SelectTab(Tab tab)
        {
            // Selecting the tab already selected fires nothing, and the tab left behind gets no
            // event, whereas Android raises TabReselected and TabUnselected in these cases.
            if (tab != SelectedTab)
            {
                SelectedTab = tab;
                tab.Selected();
            }
        }

        public void SetSelectedNavigationItem(int position)
        {
            // The position is always taken as a tab index, whatever NavigationMode is, whereas
            // Android in List mode selects a list item; a position outside the tabs throws
            // ArgumentOutOfRangeException from the list.
            SelectTab(Tabs[position]);
        }
    }

    /// <summary>A shown dialog is Host.Dialog (the last one shown) until a button is pressed or it is dismissed.</summary>
    public class AlertDialog : Java.Lang.Object
    {
        private readonly List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<string, int, EventHandler<DialogClickEventArgs>>>();

        private AlertDialog(Context owner)
        {
            Owner = owner;
        }

        internal Context Owner { get; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        /// <summary>The custom view given with SetView, or null.</summary>
        public View View { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public IReadOnlyList<string> Buttons => buttons.Select(b => b.Item1).ToList();

        public void Show()
        {
            lock (Host.Dialogs)
            {
                Host.Dialogs.Remove(this);
                Host.Dialogs.Add(this);
            }
        }

        public void Dismiss()
        {
            lock (Host.Dialogs)
            {
                Host.Dialogs.Remove(this);
            }
        }

        /// <summary>Runs the button's handler, then dismisses the dialog.</summary>
        public void Press(string buttonText)
        {
            var b = buttons.FirstOrDefault(x => x.Item1 == buttonText) ?? throw new InvalidOperationException("no dialog button " + buttonText);
            b.Item3?.Invoke(this, new DialogClickEventArgs(b.Item2));
            Dismiss();
        }

        public class Builder
        {
            private readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.Cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Button(text, -1, handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Button(text, -2, handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Button(text, -3, handler);
            }

            /// <summary>
            /// Returns the one dialog this builder fills, so every Create and Show gives the same
            /// instance and later setter calls change it, whereas Android builds a new dialog on
            /// each Create.
            /// </summary>
            public AlertDialog Create()
            {
                return dialog;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }

            private Builder Button(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.RemoveAll(b => b.Item2 == which);
                dialog.buttons.Add(Tuple.Create(text, which, handler));
                return this;
            }
        }
    }
}
