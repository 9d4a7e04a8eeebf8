// Stand-in for Android.Content: contexts, intents and broadcasts, SharedPreferences kept as XML files in
// the data folder, and the package facts read from the app's manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string UsbService = "usb";
        private static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        public Context ApplicationContext { get { return Android.App.Application.Context; } }
        public string PackageName { get { return Manifest.Package; } }
        public PackageManager PackageManager { get { return new PackageManager(); } }
        public Resources Resources { get { return new Resources(); } }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }

        public object GetSystemService(string name)
        {
            if (name == LayoutInflaterService) return Android.Views.LayoutInflater.From(this);
            if (name == UsbService) return new Android.Hardware.Usb.UsbManager();
            return null;
        }

        public void StartActivity(Intent intent)
        {
            Device.Start(intent.Component);
        }

        public void SendBroadcast(Intent intent)
        {
            Device.Print("broadcast: " + intent);
            List<KeyValuePair<BroadcastReceiver, IntentFilter>> targets;
            lock (receivers) targets = receivers.Where(r => r.Value.Action == intent.Action).ToList();
            foreach (var target in targets)
                Looper.MainLooper.Post(() => target.Key.OnReceive(this, intent));
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.RemoveAll(r => r.Key == receiver);
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            return new Java.IO.File(Path.Combine(Device.DataDir, "files", type));
        }
    }

    public class Intent : Java.Lang.Object
    {
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Component = type; }

        public string Action { get; set; }
        internal Type Component { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        internal Intent PutExtra(string name, byte[] value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) { return Extra(name) as string; }
        public byte[] GetByteArrayExtra(string name) { return Extra(name) as byte[]; }
        internal IParcelable GetParcelableExtra(string name) { return Extra(name) as IParcelable; }

        private object Extra(string name)
        {
            object value;
            return extras.TryGetValue(name, out value) ? value : null;
        }

        public override string ToString()
        {
            return Action + string.Concat(extras.Select(e => " " + e.Key + "=" + (e.Value is byte[] ? Encoding.UTF8.GetString((byte[])e.Value) : e.Value)));
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        internal string Action { get; private set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public interface ISharedPreferencesOnSharedPreferenceChangeListener
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }

    /// <summary>One XML file a name under shared_prefs in the data folder, as Android keeps them.</summary>
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        private readonly string path;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, object> edits = new Dictionary<string, object>();
        private readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        private SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (XElement e in XDocument.Load(path).Root.Elements())
                values[(string)e.Attribute("name")] = e.Name == "boolean" ? (object)((string)e.Attribute("value") == "true") : e.Value;
        }

        public static SharedPreferences Get(string name)
        {
            string path = Path.Combine(Device.DataDir, "shared_prefs", name + ".xml");
            lock (open)
            {
                SharedPreferences prefs;
                if (!open.TryGetValue(path, out prefs)) open[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        public string GetString(string key, string defValue)
        {
            object value;
            // A key stored as a boolean gives defValue here, and GetBoolean likewise gives
            // defValue for a stored string. Android's getters throw ClassCastException for a value
            // of the other type.
            return values.TryGetValue(key, out value) && value is string ? (string)value : defValue;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is bool ? (bool)value : defValue;
        }

        /// <summary>
        /// Edit hands back this same object, so pending Put calls from every caller collect in one
        /// set of edits until Commit. Android's edit() returns a new Editor each time.
        /// </summary>
        public ISharedPreferencesEditor Edit() { return this; }
        public ISharedPreferencesEditor PutString(string key, string value) { edits[key] = value; return this; }
        public ISharedPreferencesEditor PutBoolean(string key, bool value) { edits[key] = value; return this; }

        public bool Commit()
        {
            List<string> changed = edits.Where(e => !values.ContainsKey(e.Key) || !Equals(values[e.Key], e.Value)).Select(e => e.Key).ToList();
            foreach (var e in edits) values[e.Key] = e.Value;
            edits.Clear();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(new XElement("map", values.Where(v => v.Value != null).Select(v => v.Value is bool
                ? new XElement("boolean", new XAttribute("name", v.Key), new XAttribute("value", (bool)v.Value ? "true" : "false"))
                : new XElement("string", new XAttribute("name", v.Key), v.Value)))).Save(path);
            foreach (string key in changed)
                foreach (var listener in listeners.ToList()) listener.OnSharedPreferenceChanged(this, key);
            return true;
        }

        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            listeners.Add(listener);
        }

        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener)
        {
            listeners.Remove(listener);
        }
    }

    /// <summary>The app's Properties/AndroidManifest.xml, copied beside the app assembly.</summary>
    internal static class Manifest
    {
        private static readonly XNamespace android = Android.Views.ResourceFiles.Android;
        private static XElement root;

        private static XElement Root
        {
            get { return root ?? (root = XDocument.Load(Path.Combine(Device.AppDir, "Properties", "AndroidManifest.xml")).Root); }
        }

        public static string Package { get { return (string)Root.Attribute("package"); } }
        public static string VersionName { get { return (string)Root.Attribute(android + "versionName"); } }
        public static int VersionCode { get { return (int)Root.Attribute(android + "versionCode"); } }

        public static bool HasProvider(string authority)
        {
            return Root.Descendants("provider").Any(p => (string)p.Attribute(android + "authorities") == authority);
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public bool HasSystemFeature(string name)
        {
            // Only the camera feature can be true here, and only when Device.HasCamera is set.
            // Every other feature name gives false, while Android answers from the device's own
            // feature list.
            return name == "android.hardware.camera.any" && Device.HasCamera;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // packageName and flags are ignored, so every name gets this app's manifest version.
            // Android throws NameNotFoundException for a package that is not installed.
            return new PackageInfo { VersionName = Manifest.VersionName, VersionCode = Manifest.VersionCode };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get { return new Android.Util.DisplayMetrics(); } }
    }
}
