/*
 * Builds a settings panel with a name field, a server URL field and a Bluetooth checkbox, and
 * keeps their values in a private shared-preferences file named by PREF_NAME. The constructor adds
 * each control, looks it up by its code and fills it from the stored value. The save action reads
 * the controls back by the same codes and commits them under the keys "Name", "LoginString" and
 * "BlueTooth". Saving and cancelling both close the panel and reset the form on the owning
 * MainActivity. A small static class alongside holds string constants for a server name, a login
 * URL, and an intent action with its extra key.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using System;
using Android.Database;
using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;
using Android.Views;
using ru.az.BarCode;
using ru.az.Common;

namespace TermDroid
{
    class TermDroidIntent
    {
        public static readonly string SERVER_NAME = "WMS";
        public static readonly string LOGIN_STRING = "http://wms-server.example:8910/app/login";
        public static readonly string INTENT_ACTION = "com.dwexample.ACTION";
        public static readonly string INTENT_STRING_EXTRA = "com.symbol.datawedge.data_string";
    }
    public class WmsSettings : BasePanel
    {
        public static string PREF_NAME = "WMSURI";
        public WmsSettings(Context context, Form form, MethodObject currObj)
            : base(context, form, currObj)
        {
            // Each control is added before getControl looks it up by its code. The casts to
            // TextControl and EditText assume that the "string" type yields that pair.
            ControlData cData = new ControlData("name", "Имя", "string");
            addControl(cData);
            TextControl name_control = (TextControl)getControl("name");
            EditText edit_name_control = (EditText)name_control.getControl();
            edit_name_control.Text = retrieveset("Name");

            ControlData cServerData = new ControlData("server", "Url", "string");
            // Giving the URL control a bar type lets BaseControl.setBarCode accept a scan into it.
            // The name control has none, so it refuses scans.
            cServerData.addBarType("CODE128");
            addControl(cServerData);
            TextControl server_control = (TextControl)getControl("server");
            EditText edit_server_control = (EditText)server_control.getControl();
            edit_server_control.Text = retrieveset("LoginString");

            ControlData cBluetooth = new ControlData("bluetooth", "Enable BlueTooth", "checkbox");
            addControl(cBluetooth);
            CheckBoxControl bluetooth_control = (CheckBoxControl)getControl("bluetooth");
            CheckBox check_bluetooth_control = (CheckBox)bluetooth_control.getControl();
            ISharedPreferences pref = Application.Context.GetSharedPreferences(PREF_NAME, FileCreationMode.Private);
            // A missing "BlueTooth" key leaves the box unchecked.
            check_bluetooth_control.Checked = pref.GetBoolean("BlueTooth", false);

            registerAction(new ActionData(null, "save", "F10", "Сохранить"));
            registerAction(new ActionData(null, "cancel", "F11", "Отмена"));
        }
        protected override void onAction(string code)
        {
            // This cast needs the panel's context to be a MainActivity. Codes other than "save"
            // and "cancel" do nothing.
            MainActivity activity = (MainActivity)contextActivity;
            if (code.Equals("save"))
            {
                saveset();
                activity.removeCurrentPanel();
                activity.setForm(null, null, false);
            }

            if (code.Equals("cancel"))
            {
                activity.removeCurrentPanel();
                activity.setForm(null, null, false);
            }
        }
        protected void saveset()
        {
            ISharedPreferences pref = Application.Context.GetSharedPreferences(PREF_NAME, FileCreationMode.Private);
            ISharedPreferencesEditor editor = pref.Edit();
            TextControl server_control = (TextControl)getControl("server");
            TextControl name_control = (TextControl)getControl("name");
            CheckBoxControl bluetooth_control = (CheckBoxControl)getControl("bluetooth");
            editor.PutString("LoginString", server_control.getValue());
            editor.PutString("Name", name_control.getValue());
            editor.PutBoolean("BlueTooth", bluetooth_control.getBoolValue());
            // Commit writes all three values together, synchronously, before onAction removes the
            // panel.
            editor.Commit();

        }

        protected string retrieveset(string sKey)
        {
            // With no default given, an absent key yields null.
            return retrieveset(sKey, null);
        }

        protected string retrieveset(string sKey, string sDefault)
        {
            ISharedPreferences pref = Application.Context.GetSharedPreferences(PREF_NAME, FileCreationMode.Private);
            return pref.GetString(sKey, sDefault);
        }
    }
}
