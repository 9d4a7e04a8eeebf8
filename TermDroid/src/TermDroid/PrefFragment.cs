/*
 * Hosts the settings screen: PrefActivity shows the pref_new layout and puts a PrefFragment into
 * its content frame. The fragment loads preferences_new and writes the app's version name and code
 * into pref_app_version. It keeps each preference's summary equal to its current value, refreshing
 * them all on resume and single keys as they change through the registered listener.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace TermDroid
{
	[Android.App.Activity(Label = "WELSANIA.WMS", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait, Icon = "@drawable/x71", Theme="@style/AzTheme")]
	public class PrefActivity : Activity 
	{
		
		protected override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.pref_new);
			// Replace puts a new fragment into the frame each time OnCreate runs, including when
			// the activity is recreated.
			this.FragmentManager.BeginTransaction().Replace (Resource.Id.content_frame, new PrefFragment()).Commit ();
		}
	}

	public class PrefFragment : PreferenceFragment, ISharedPreferencesOnSharedPreferenceChangeListener
	{
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			AddPreferencesFromResource (Resource.Xml.preferences_new);
			Preference pref_app_version = FindPreference("pref_app_version");
			string versionName = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo (Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionName;
			string versionCode = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo (Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode.ToString();
			pref_app_version.Summary = versionName + " (" + versionCode + ")";

			// Registered so the summaries update while the screen is open; unregistered in OnDestroy.
			PreferenceScreen.SharedPreferences.RegisterOnSharedPreferenceChangeListener (this);
			
		}

		public override void OnDestroy ()
		{
			PreferenceScreen.SharedPreferences.UnregisterOnSharedPreferenceChangeListener (this);
			base.OnDestroy ();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView (inflater, container, savedInstanceState);
		}

		public override void OnResume ()
		{
			base.OnResume ();
			// Only two levels are walked: top-level preferences and the direct children of groups.
			for (int i = 0; i < PreferenceScreen.PreferenceCount; i++) {
				Preference p = PreferenceScreen.GetPreference (i);
				if (p is PreferenceGroup) {
					var pGroup = (PreferenceGroup)p;
					for (int j = 0; j < pGroup.PreferenceCount; j++) {
						Preference singlePref = pGroup.GetPreference (j);
						// Summaries go to a group's children; the group itself gets none.
						UpdateSummary (singlePref.Key);
					}
				} else {
					UpdateSummary (p.Key);

				}
			}
		}


		public void OnSharedPreferenceChanged (ISharedPreferences sharedPreferences, string key)
		{
			UpdateSummary (key);

		}

		public void UpdateSummary (string key)
		{
			// FindPreference can return null for a key not on this screen. Then no type check
			// matches and nothing changes.
			Preference pref = FindPreference (key);
			if (pref is ListPreference) {
				ListPreference listPref = (ListPreference)pref;
				// Entry is the visible label of the chosen item, not its stored value.
				pref.Summary = listPref.Entry;
			} else if (pref is EditTextPreference) {
				EditTextPreference editTextPref = (EditTextPreference)pref;
				pref.Summary = editTextPref.Text;
			} else if (pref is CheckBoxPreference) {
				CheckBoxPreference checkBoxPref = (CheckBoxPreference)pref;
				// A check box's summary is a fixed yes or no text, not the stored boolean.
				pref.Summary = checkBoxPref.Checked ? "Да" : "Нет";
			}

        }
	}	
}
