// Stand-in for Android.Views: views that keep their state, view groups, key events, menus, the window,
// animations, and the inflater that builds views from the app's layout XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Util;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        Center = 17,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Start = 0x800003,
    }

    public class View : Java.Lang.Object
    {
        internal ViewGroup parent;
        private bool enabled = true;

        public View(Context context) { Context = context; }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        /// <summary>
        /// Always 480, while Android's Width comes from the last layout pass and is 0 before any
        /// layout.
        /// </summary>
        public int Width { get { return 480; } }
        public int MeasuredHeight { get; private set; }

        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        internal bool IsFocused
        {
            get { Activity activity = Context as Activity; return activity != null && activity.CurrentFocus == this; }
        }

        public event EventHandler Click;
        public event EventHandler<KeyEventArgs> KeyPress;

        /// <summary>
        /// This method and the three after it do nothing here; on Android they repaint, pad or
        /// animate the view.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void Invalidate() { }
        public void StartAnimation(Animations.Animation animation) { }
        /// <summary>
        /// Both specs are ignored and every view measures 40 high; Android works the height out
        /// from the specs and the content.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { MeasuredHeight = 40; }

        public bool Post(Action action)
        {
            Looper.MainLooper.Post(action);
            return true;
        }

        public bool RequestFocus()
        {
            Activity activity = Context as Activity;
            // Focusable is not checked here, while Android's RequestFocus returns false for a view
            // that cannot take focus.
            if (!Enabled || activity == null) return false;
            activity.CurrentFocus = this;
            return true;
        }

        public void ClearFocus()
        {
            Activity activity = Context as Activity;
            if (activity != null && activity.CurrentFocus == this) activity.CurrentFocus = null;
        }

        /// <summary>A tap: enabled views run their click handlers and take focus where they can.</summary>
        internal virtual bool PerformClick()
        {
            if (!Enabled) return false;
            if (Focusable || FocusableInTouchMode) RequestFocus();
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal bool DispatchKey(KeyEvent e)
        {
            if (KeyPress == null) return false;
            KeyEventArgs args = new KeyEventArgs(e);
            KeyPress(this, args);
            return args.Handled;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Find(id);
        }

        internal virtual View Find(int id)
        {
            return Id == id ? this : null;
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(KeyEvent e) { Event = e; Handled = true; }
            public bool Handled { get; set; }
            public KeyEvent Event { get; private set; }
            public Keycode KeyCode { get { return Event.KeyCode; } }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) { return size | (int)mode; }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) { AddView(child, Children.Count); }

        public void AddView(View child, int index)
        {
            if (child.parent != null) throw new InvalidOperationException("The specified child already has a parent.");
            Children.Insert(index, child);
            child.parent = this;
            if (child.LayoutParameters == null) child.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        internal void RemoveView(View child)
        {
            if (Children.Remove(child)) child.parent = null;
        }

        internal override View Find(int id)
        {
            return base.Find(id) ?? Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            /// <summary>
            /// The width argument is dropped; Android's LayoutParams keeps it.
            /// </summary>
            public LayoutParams(int width, int height) { Height = height; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
        }
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum Keycode
    {
        Back = 4,
        VolumeUp = 24,
        VolumeDown = 25,
        Enter = 66,
        F1 = 131, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        NumpadEnter = 160,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public string Title;
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        public readonly List<MenuItem> Items = new List<MenuItem>();
    }

    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (XElement item in ResourceFiles.Load("menu", menuRes).Root.Elements("item"))
                ((Menu)menu).Items.Add(new MenuItem { ItemId = ResourceFiles.Id((string)item.Attribute(ResourceFiles.Android + "id")), Title = (string)item.Attribute(ResourceFiles.Android + "title") });
        }
    }

    public enum SoftInput
    {
        AdjustResize = 16,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 1024,
        ForceNotFullscreen = 2048,
    }

    public class Window : Java.Lang.Object
    {
        internal WindowManagerFlags Flags;
        /// <summary>
        /// The mode is ignored; Android keeps it on the window's attributes.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) { }
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Flags &= ~flags; }
    }

    /// <summary>Builds views from Resources/layout/NAME.xml by element name (custom views by full class name).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;
        private LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // No file is read for this platform layout: a bare TextView is built instead.
            View view = resource == Android.Resource.Layout.SimpleSpinnerDropDownItem
                ? new TextView(context)
                : Build(ResourceFiles.Load("layout", resource).Root);
            // The inflated view is returned even when attached, where Android returns root when
            // attachToRoot is true.
            if (attachToRoot) root.AddView(view);
            return view;
        }

        private View Build(XElement element)
        {
            string name = element.Name.LocalName;
            Type type = name.Contains(".")
                ? Device.App.GetType(name) ?? typeof(View).Assembly.GetType(name)
                : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
            ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            // A null attribute set is passed and only android:id and android:text are read below,
            // so other XML attributes never reach the view as they would on Android.
            View view = (View)(withAttrs != null ? withAttrs.Invoke(new object[] { context, null }) : Activator.CreateInstance(type, context));
            string id = (string)element.Attribute(ResourceFiles.Android + "id");
            if (id != null) view.Id = ResourceFiles.Id(id);
            string text = (string)element.Attribute(ResourceFiles.Android + "text");
            if (text != null) ((TextView)view).Text = text;
            foreach (XElement child in element.Elements()) ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }

    /// <summary>The app's resources, found through its ResourceDesigner attribute and copied beside it.</summary>
    internal static class ResourceFiles
    {
        public static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

        private static Type[] Kinds
        {
            get
            {
                string designer = Device.App.GetCustomAttribute<global::Android.Runtime.ResourceDesignerAttribute>().FullName;
                return Device.App.GetType(designer).GetNestedTypes();
            }
        }

        private static Type Kind(string kind)
        {
            return Kinds.First(t => t.Name.Equals(kind, StringComparison.OrdinalIgnoreCase));
        }

        public static string Name(int resid)
        {
            return Kinds.SelectMany(t => t.GetFields()).First(f => f.IsLiteral && (int)f.GetRawConstantValue() == resid).Name;
        }

        /// <summary>"@+id/name" or "@id/name" to its number in Resource.Id.</summary>
        public static int Id(string reference)
        {
            string name = reference.Substring(reference.IndexOf('/') + 1);
            return (int)Kind("Id").GetField(name).GetRawConstantValue();
        }

        public static XDocument Load(string kind, int resid)
        {
            string name = Kind(kind).GetFields().First(f => (int)f.GetRawConstantValue() == resid).Name;
            string folder = Path.Combine(Device.AppDir, "Resources", kind);
            string file = Directory.GetFiles(folder).First(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase));
            return XDocument.Load(file);
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }
    }
}

namespace Android.Views.Animations
{
    public enum RepeatMode
    {
        Reverse = 2,
    }

    public interface IInterpolator
    {
    }

    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator
    {
    }

    public class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        public long Duration { get; set; }
        public IInterpolator Interpolator { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; }
    }

    public class AlphaAnimation : Animation
    {
        /// <summary>
        /// Both alpha values are ignored.
        /// </summary>
        public AlphaAnimation(float fromAlpha, float toAlpha) { }
    }
}
