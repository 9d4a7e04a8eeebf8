// Stand-in for Android.Preferences: the preference screen read from the app's xml resource, shown as plain
// rows (title, summary, and an edit field or check box that writes the value at once).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
    /// <summary>
    /// Each change is committed at once, while Android's EditTextPreference stores the value only
    /// when its dialog is confirmed.
    /// </summary>
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
        }
    }

    public class Preference : Java.Lang.Object
    {
        private string summary;
        private TextView summaryView;
        internal string Title;
        internal string DefaultValue;

        public string Key { get; internal set; }

        public string Summary
        {
            get { return summary; }
            set { summary = value; if (summaryView != null) summaryView.Text = value; }
        }

        internal ISharedPreferences Prefs { get { return PreferenceManager.GetDefaultSharedPreferences(Application.Context); } }

        internal virtual View CreateView(Context context)
        {
            LinearLayout row = new LinearLayout(context);
            row.AddView(new TextView(context) { Text = Title });
            summaryView = new TextView(context) { Text = summary };
            row.AddView(summaryView);
            return row;
        }
    }

    public class PreferenceGroup : Preference
    {
        internal readonly List<Preference> Children = new List<Preference>();
        public int PreferenceCount { get { return Children.Count; } }
        public Preference GetPreference(int index) { return Children[index]; }

        internal Preference Find(string key)
        {
            return Children.Select(p => p.Key == key ? p : (p as PreferenceGroup)?.Find(key)).FirstOrDefault(p => p != null);
        }

        internal override View CreateView(Context context)
        {
            LinearLayout group = (LinearLayout)base.CreateView(context);
            foreach (Preference child in Children) group.AddView(child.CreateView(context));
            return group;
        }
    }

    public class PreferenceCategory : PreferenceGroup
    {
    }

    public class PreferenceScreen : PreferenceGroup
    {
        public ISharedPreferences SharedPreferences { get { return Prefs; } }
    }

    public class EditTextPreference : Preference
    {
        public string Text { get { return Prefs.GetString(Key, DefaultValue); } }

        internal override View CreateView(Context context)
        {
            LinearLayout row = (LinearLayout)base.CreateView(context);
            EditText edit = new EditText(context) { Text = Text };
            edit.AddTextChangedListener(new Writer(this, edit));
            row.AddView(edit);
            return row;
        }

        private class Writer : Java.Lang.Object, Android.Text.ITextWatcher
        {
            private readonly EditTextPreference preference;
            private readonly EditText edit;
            public Writer(EditTextPreference preference, EditText edit) { this.preference = preference; this.edit = edit; }
            public void AfterTextChanged(Android.Text.IEditable s) { preference.Prefs.Edit().PutString(preference.Key, edit.Text).Commit(); }
            public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after) { }
            public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count) { }
        }
    }

    public class CheckBoxPreference : Preference
    {
        public bool Checked { get { return Prefs.GetBoolean(Key, DefaultValue == "true"); } }

        internal override View CreateView(Context context)
        {
            LinearLayout row = (LinearLayout)base.CreateView(context);
            CheckBox box = new CheckBox(context) { Checked = Checked };
            box.Click += (sender, e) => Prefs.Edit().PutBoolean(Key, box.Checked).Commit();
            row.AddView(box);
            return row;
        }
    }

    public class ListPreference : Preference
    {
        /// <summary>
        /// This returns the stored value itself, whereas Android's ListPreference gives the entry
        /// label that matches the stored value.
        /// </summary>
        public string Entry { get { return Prefs.GetString(Key, DefaultValue); } }
    }

    public class PreferenceFragment : Fragment
    {
        public PreferenceScreen PreferenceScreen { get; private set; }

        public void AddPreferencesFromResource(int preferencesResId)
        {
            PreferenceScreen = (PreferenceScreen)Read(Android.Views.ResourceFiles.Load("xml", preferencesResId).Root);
        }

        public Preference FindPreference(string key)
        {
            return PreferenceScreen.Find(key);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ScrollView scroll = new ScrollView(Activity);
            scroll.AddView(PreferenceScreen.CreateView(Activity));
            return scroll;
        }

        private static Preference Read(XElement element)
        {
            XNamespace android = Android.Views.ResourceFiles.Android;
            Preference preference = (Preference)System.Activator.CreateInstance(typeof(Preference).Assembly.GetType("Android.Preferences." + element.Name.LocalName));
            preference.Key = (string)element.Attribute(android + "key");
            preference.Title = (string)element.Attribute(android + "title");
            preference.Summary = (string)element.Attribute(android + "summary");
            preference.DefaultValue = (string)element.Attribute(android + "defaultValue");
            foreach (XElement child in element.Elements()) ((PreferenceGroup)preference).Children.Add(Read(child));
            return preference;
        }
    }
}
