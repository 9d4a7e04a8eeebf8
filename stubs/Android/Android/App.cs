// Stand-in for Android.App: activities on the device's stack with their lifecycle calls, the action bar,
// fragments and their manager, and dialogs that print a line when shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : Context
    {
        private static readonly Application instance = new Application();
        public static Context Context { get { return instance; } }
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        internal bool IsShowing = true;
        public void Hide() { IsShowing = false; }
    }

    public class Activity : Context
    {
        private bool resumed;
        private bool stopped;

        public Activity()
        {
            Window = new Window();
            ActionBar = new ActionBar();
            FragmentManager = new FragmentManager(this);
            MenuInflater = new MenuInflater();
        }

        public Window Window { get; private set; }
        public ActionBar ActionBar { get; private set; }
        public FragmentManager FragmentManager { get; private set; }
        public MenuInflater MenuInflater { get; private set; }
        public Application Application { get { return (Application)Application.Context; } }
        internal View CurrentFocus { get; set; }
        internal View Content { get; private set; }
        internal bool Resumed { get { return resumed; } }

        public void SetContentView(int layoutResID)
        {
            Content = LayoutInflater.From(this).Inflate(layoutResID, null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content == null ? null : Content.FindViewById<T>(id);
        }

        /// <summary>
        /// In this stub the action is always queued on the main looper; Android runs it at once
        /// when called on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            Looper.MainLooper.Post(action);
        }

        public void Finish()
        {
            Device.Finish(this);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnPrepareOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        public virtual void OnBackPressed() { Finish(); }

        /// <summary>Keys go to the focused view's KeyPress handlers; an unhandled Back goes to OnBackPressed.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (CurrentFocus != null && CurrentFocus.DispatchKey(e)) return true;
            if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up) OnBackPressed();
            return e.KeyCode == Keycode.Back;
        }

        internal void Create()
        {
            OnCreate(null);
            OnStart();
        }

        internal void Resume()
        {
            if (stopped) OnStart();
            stopped = false;
            resumed = true;
            OnResume();
            FragmentManager.ResumeAll();
        }

        internal void Pause()
        {
            if (!resumed) return;
            FragmentManager.PauseAll();
            OnPause();
            resumed = false;
        }

        internal void Stop()
        {
            if (stopped) return;
            stopped = true;
            OnStop();
        }

        /// <summary>The options menu as the device builds it, then the item chosen by id name or title.</summary>
        internal bool SelectMenuItem(string item)
        {
            Menu menu = new Menu();
            if (!OnCreateOptionsMenu(menu)) return false;
            MenuItem chosen = menu.Items.FirstOrDefault(i => i.Title == item || ResourceFiles.Name(i.ItemId) == item);
            return chosen != null && OnOptionsItemSelected(chosen);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        internal bool Created;
        internal bool Resumed;
        internal int ContainerId;

        public Activity Activity { get; internal set; }
        public View View { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        /// <summary>Leaves the request pending until the device's app (the camera) answers it.</summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Pending = new Device.PendingRequest { Intent = intent, RequestCode = requestCode, Deliver = OnActivityResult };
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Activity activity;
        internal readonly List<Fragment> Added = new List<Fragment>();

        internal FragmentManager(Activity activity) { this.activity = activity; }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }

        internal void Add(int containerId, Fragment fragment)
        {
            ViewGroup container = activity.FindViewById<ViewGroup>(containerId);
            fragment.Activity = activity;
            fragment.ContainerId = containerId;
            if (!fragment.Created)
            {
                fragment.Created = true;
                fragment.OnCreate(null);
            }
            View view = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
            if (view != null)
            {
                if (view.parent != null) view.parent.RemoveView(view);
                container.AddView(view);
            }
            fragment.View = view;
            Added.Add(fragment);
            if (activity.Resumed) Resume(fragment);
        }

        /// <summary>
        /// In this stub a removed fragment is only paused and its view detached. Android, for a
        /// transaction not on the back stack, also stops and destroys the fragment, so OnDestroy is
        /// never called here.
        /// </summary>
        internal void Remove(Fragment fragment)
        {
            if (!Added.Remove(fragment)) return;
            Pause(fragment);
            if (fragment.View != null && fragment.View.parent != null) fragment.View.parent.RemoveView(fragment.View);
        }

        internal void ResumeAll() { foreach (Fragment f in Added.ToList()) Resume(f); }
        internal void PauseAll() { foreach (Fragment f in Added.ToList()) Pause(f); }

        private static void Resume(Fragment fragment)
        {
            if (fragment.Resumed) return;
            fragment.Resumed = true;
            fragment.OnResume();
        }

        private static void Pause(Fragment fragment)
        {
            if (!fragment.Resumed) return;
            fragment.Resumed = false;
            fragment.OnPause();
        }
    }

    /// <summary>Operations run in order when committed.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Action> operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            operations.Add(() =>
            {
                foreach (Fragment f in manager.Added.Where(f => f.ContainerId == containerViewId).ToList()) manager.Remove(f);
                manager.Add(containerViewId, fragment);
            });
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            operations.Add(() => manager.Remove(fragment));
            return this;
        }

        /// <summary>
        /// In this stub the operations run at once and 0 is returned. Android schedules the commit
        /// on the main thread and returns a negative number unless the transaction was added to the
        /// back stack.
        /// </summary>
        public int Commit()
        {
            foreach (Action operation in operations) operation();
            return 0;
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { }
        protected string Title;
        protected string Message;

        /// <summary>
        /// In this stub Show only prints the title and message, and prints nothing when both are
        /// null; Android shows a dialog window.
        /// </summary>
        public void Show()
        {
            if (Title != null || Message != null) Device.Print("dialog: " + Title + ": " + Message);
        }

        /// <summary>
        /// Does nothing in this stub, where no window was ever opened.
        /// </summary>
        public void Dismiss() { }
    }

    public class AlertDialog : Dialog
    {
        private AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public AlertDialog Create() { return dialog; }
        }
    }
}
