using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ru.az.BarCode;
using ru.az.Controls;
using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;

namespace TermDroid
{
	/// <summary>
	/// Screen built from a Form: its controls in a scrolling column and a row of action buttons
	/// under them. Actions run by key or click through onAction; the form's own actions go to the
	/// server through execController.
	/// </summary>
	public class BasePanel : Fragment
	{
		protected Context contextActivity;
		protected Form form;
		protected MethodObject currObj;
		private LinearLayout root;
		private LinearLayout controlsLayout;
		private LinearLayout actionsLayout;
		private ArrayList controls = new ArrayList();
		private ArrayList actions = new ArrayList();
		private System.Timers.Timer timer;

		public BasePanel(Context context, Form form, MethodObject resObj)
		{
			contextActivity = context;
			this.form = form;
			currObj = resObj;
			root = new LinearLayout(context);
			root.Orientation = Orientation.Vertical;
			ScrollView scroll = new ScrollView(context);
			controlsLayout = new LinearLayout(context);
			controlsLayout.Orientation = Orientation.Vertical;
			scroll.AddView(controlsLayout);
			root.AddView(scroll);
			actionsLayout = new LinearLayout(context);
			root.AddView(actionsLayout);
			foreach (ControlData data in form.getControls())
				addControl(data);
			foreach (ActionData action in form.getActions())
				registerAction(action);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return root;
		}

		/// <summary>
		/// Each time the panel comes on screen: the form's label as title, the controls' onShow,
		/// focus to the first control that takes it, and the form's sound.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			MainActivity activity = (MainActivity)contextActivity;
			activity.ActionBar.Title = form.getLabel();
			if (!activity.isUseActionBar())
				activity.ActionBar.Hide();
			foreach (BaseControl control in controls)
				control.onShow();
			foreach (BaseControl control in controls)
				if (control.setFocus())
					break;
			if (!String.IsNullOrEmpty(form.getSoundFile()))
				activity.Sound();
		}

		public void addControl(ControlData data)
		{
			BaseControl control;
			switch (data.getType())
			{
				case "number": control = new NumControl(contextActivity, data); break;
				case "checkbox": control = new CheckBoxControl(contextActivity, data); break;
				case "date": control = new DateControl(contextActivity, data); break;
				case "label": control = new LabelControl(contextActivity, data); break;
				case "button": control = new ButtonControl(contextActivity, data); break;
				case "struct": control = new ListControl(contextActivity, data); break;
				case "listbox": control = new ScrollLabelControl(contextActivity, data); break;
				case "graphic": control = new GraphicControl(contextActivity, data); break;
				case "container": control = new ContainerControl(contextActivity, data); break;
				case "containerlist": control = new ListViewControl(contextActivity, data); break;
				case "image": control = new ImageControl(contextActivity, data); break;
				default: control = new TextControl(contextActivity, data); break;
			}
			if (control is ButtonControl)
			{
				ButtonControl button = (ButtonControl)control;
				button.getControl().Click += (sender, e) => buttonClick(sender, new ButtonControlEventArgs(button));
			}
			controls.Add(control);
			controlsLayout.AddView(control);
		}

		private void buttonClick(object sender, ButtonControlEventArgs e)
		{
			onAction(e.BtnControl.getControlData().getAction());
		}

		public BaseControl getControl(string code)
		{
			foreach (BaseControl control in controls)
				if (control.getCode() == code)
					return control;
			return null;
		}

		public void registerAction(ActionData action)
		{
			actions.Add(action);
			addAction(action);
		}

		/// <summary>
		/// Shows a button for the action in the action row.
		/// </summary>
		protected virtual void addAction(ActionData action)
		{
			Button button = new Button(contextActivity);
			button.Text = action.getLabel();
			button.Click += (sender, e) => onAction(action.getActionCode());
			actionsLayout.AddView(button);
		}

		private ActionData getAction(string code)
		{
			foreach (ActionData action in actions)
				if (action.getActionCode() == code)
					return action;
			return null;
		}

		public void execByKey(string key)
		{
			foreach (ActionData action in actions)
			{
				if (action.getKey() == key)
				{
					onAction(action.getActionCode());
					return;
				}
			}
		}

		/// <summary>
		/// "logoff" ends the session and closes the panel; the form's own actions go to the server;
		/// other codes are left to subclasses.
		/// </summary>
		protected virtual void onAction(string code)
		{
			if (code == "logoff")
			{
				Connection.logoff(contextActivity);
				MainActivity activity = (MainActivity)contextActivity;
				activity.removeCurrentPanel();
				activity.setForm(null, null, false);
				return;
			}
			foreach (ActionData action in form.getActions())
			{
				if (action.getActionCode() == code)
				{
					execController(code);
					return;
				}
			}
		}

		/// <summary>
		/// Sends the action with every control's value and shows the reply form; the panel is
		/// closed first when the action closes its form. A server exception goes to the form's
		/// handler for its code, or is shown when there is none.
		/// </summary>
		protected void execController(string code)
		{
			ActionData action = getAction(code);
			MethodPart method = new MethodPart();
			method.setFacadeCode(code);
			MethodObject obj = (action != null && action.getObject() != null) ? action.getObject() : currObj;
			if (obj != null)
				method.addObject(obj);
			ParamsPart data = new ParamsPart();
			foreach (BaseControl control in controls)
			{
				string value = control.getValue();
				if (value != null)
					data.setParam(control.getCode(), value);
			}
			Envelope env = new Envelope();
			env.setPart("method", method);
			env.setPart("data", data);
			env.Context = contextActivity;
			MainActivity activity = (MainActivity)contextActivity;
			if (Connection.exec(ref env))
			{
				bool closeForm = action == null || action.isCloseForm();
				if (closeForm)
					activity.removeCurrentPanel();
				ResponsePart rp = (ResponsePart)env.getPart("response");
				activity.setForm((Form)env.getPart("form"), rp == null ? null : rp.getObject(), closeForm);
				return;
			}
			ExceptionPart ex = (ExceptionPart)env.getPart("exception");
			if (ex == null)
				return;
			ExceptionHandler handler = form.getExceptionHandler(ex.getCode());
			if (handler == null || handler.ShowMessage == "1")
				new AlertDialog.Builder(contextActivity).SetMessage(ex.getMessage()).SetTitle("Внимание!").Create().Show();
			if (handler != null && !String.IsNullOrEmpty(handler.ActionCode))
				execController(handler.ActionCode);
		}

		public void setBarCode(BarCodeData data)
		{
			foreach (BaseControl control in controls)
				if (control.setBarCode(data))
					return;
		}

		/// <summary>
		/// Runs the form's timer actions every interval while on; only forms with a timer have one.
		/// </summary>
		public void setTimerState(bool on)
		{
			if (timer != null)
			{
				timer.Stop();
				timer.Dispose();
				timer = null;
			}
			if (!on || !form.isSync())
				return;
			System.Timers.Timer current = new System.Timers.Timer(form.getTimerInterval());
			current.Elapsed += (sender, e) => ((Activity)contextActivity).RunOnUiThread(() =>
			{
				if (timer != current)
					return;
				foreach (string code in form.getTimerActions())
					execController(code);
			});
			timer = current;
			timer.Start();
		}
	}
}
