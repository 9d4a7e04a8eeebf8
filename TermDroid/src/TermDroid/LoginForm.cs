/*
 * Builds the login panel with operator, password and server fields plus login and cancel actions,
 * and runs sign-in. On the login action it clears the password field, logs off any earlier
 * session, stores a non-empty operator name in the default shared preferences, then logs in to the
 * chosen server. On success it sends an envelope asking for the main form and hands the returned
 * form and response object to MainActivity.setForm. The stored operator name pre-fills the user
 * field the next time this panel is built, and the server list falls back to TermDroidIntent
 * defaults.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Widget;

using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;

namespace TermDroid
{
	public class LoginForm: BasePanel
	{
		/// <summary>
		/// Both values are read before the password edit is blanked, so the typed password is used
		/// for one attempt and not left on screen. Logoff runs before login so each attempt starts
		/// without a previous session. The operator name is saved only when non-empty, so an empty
		/// attempt keeps the previously stored name.
		/// </summary>
		private bool login() {
			string user = getControl("user").getValue();
			string password = getControl("password").getValue();
			((EditText)((TextControl)getControl("password")).getControl()).Text = "";
			ru.az.Terminal.Transport.Connection.logoff(contextActivity);
			string serv = getControl("servers").getValue();
			if (!String.IsNullOrEmpty(user)) saveset();
			return ru.az.Terminal.Transport.Connection.login(contextActivity, serv, user, password);
		}
		
		/// <summary>
		/// Codes come from the actions registered in the constructor: "login" on Return and
		/// "logoff" on F10. A failed login just returns and leaves this form in place, since the
		/// login action is set not to close the form.
		/// </summary>
		override protected void onAction(String code) {
			if (code.Equals("login")) {
				if (!login()) return;
				MethodPart part = new MethodPart();
				part.setFacadeCode("MAINFORM");
				MethodObject methodObject = new MethodObject();
				methodObject.setObjClassCode("TERMINALMAIN");
				part.addObject(methodObject);
				
				Envelope env = new Envelope();
				env.setPart("method", part);
				env.Context = contextActivity;
				// If the request for the main form fails, the session opened a moment earlier is
				// logged off again, so no login is left open without a form.
				if (!ru.az.Terminal.Transport.Connection.exec(ref env)) {
					ru.az.Terminal.Transport.Connection.logoff(contextActivity);
					return;
				}
				
				Form form = (Form) env.getPart("form");
				ResponsePart rp = (ResponsePart) env.getPart("response");
				// A missing response part leaves mo null, and null is passed on to setForm as the
				// result object.
				MethodObject mo = null;
				if (rp!=null) mo = rp.getObject();
				// The host activity is cast to MainActivity, and the new form is pushed through
				// its panel stack with isCloseForm false.
				TermDroid.MainActivity activity = (TermDroid.MainActivity)contextActivity;
				activity.setForm(form,mo, false);
			}
			if (code.Equals("logoff")) {
				ru.az.Terminal.Transport.Connection.logoff(contextActivity);
				// Finish is called on the Activity held by the base panel, which closes the host
				// activity.
				Activity.Finish();
			}			
		}

		/// <summary>
		/// Each control is fetched back by name after addControl. The password EditText is only
		/// reachable that way, which is why its input type is switched to masked text right after
		/// the control is added.
		/// </summary>
		public LoginForm(Context context, Form form, MethodObject resObj)
			: base(context, form, resObj)
		{
			ControlData pwdControlData = new ControlData("password","Пароль","string",null,null);
			addControl(pwdControlData);
			TextControl pwControl = (TextControl)getControl("password");
			EditText passwordEdit = (EditText)pwControl.getControl();
			passwordEdit.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
			ControlData  userControlData = new ControlData("user","Оператор","string",null,null);
			// The user field accepts scanned barcodes with prefix "20" in CODE39 or CODE128. Its
			// initial value is the name stored under UserName, or null if none was ever saved.
			userControlData.addBarPrefix("20");
			userControlData.addBarType("CODE39");
			userControlData.addBarType("CODE128");
			userControlData.setData(retrieveset ("UserName"));
			addControl(userControlData);
			ControlData servControlData = new ControlData("servers","Сервер","struct",null,null);
			// The server list uses the LoginString and Name preferences, defaulting to
			// TermDroidIntent.LOGIN_STRING and SERVER_NAME when those keys are absent.
			servControlData.setListValue(getSharedLoginString(), getSharedLoginName());
			addControl(servControlData);
			ActionData actionLoginData = new ActionData(null, "login", "Return", "Вход");
			actionLoginData.setCloseForm(false);
			registerAction(actionLoginData);
			registerAction(new ActionData(null, "logoff", "F10", "Отмена"));
		}
		
		protected String retrieveset(String sKey)
		{
			ISharedPreferences settings = PreferenceManager.GetDefaultSharedPreferences(contextActivity);
			return settings.GetString (sKey, null);
		}
		
		protected String getSharedLoginString()
		{
			ISharedPreferences settings = PreferenceManager.GetDefaultSharedPreferences(contextActivity);
			return settings.GetString ("LoginString", TermDroidIntent.LOGIN_STRING);
		}

		protected String getSharedLoginName()
		{
			ISharedPreferences settings = PreferenceManager.GetDefaultSharedPreferences(contextActivity);
			return settings.GetString ("Name", TermDroidIntent.SERVER_NAME);
		}
		
		/// <summary>
		/// Only the UserName key is written, and Commit writes it synchronously.
		/// </summary>
		protected void saveset()
		{
			ISharedPreferences settings = PreferenceManager.GetDefaultSharedPreferences(contextActivity);
			ISharedPreferencesEditor editor = settings.Edit();
			editor.PutString("UserName", getControl ("user").getValue ());
			editor.Commit();
		}
	}

}
