/*
 * Hosts the terminal UI as a stack of BasePanel fragments and sends hardware input to the panel on
 * top of that stack. OnCreate sets up the beep player, preferences, the Bluetooth and USB managers
 * and the certificate check, then shows a local LoginForm. Later forms arrive through setForm,
 * which picks a panel class from the form class name and displays it via setPanel and showPanel.
 * setPanel stops the timer of the panel it replaces, and showPanel starts the timer of the one it
 * shows. Enter and F1 to F12 key releases and broadcast barcode scans go to the top panel. The
 * scan receiver is registered in OnResume and unregistered in OnPause, and the Bluetooth manager
 * is restarted in OnResume and cancelled in OnStop.
 */
using System;
using System.Collections;
using System.Threading;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Media;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Android.Preferences;
using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;
using ru.az.Common;
using Android.Hardware.Usb;
using ru.az.BarCode;
using ZXing.Mobile;
using Hoho.Android.UsbSerial.Driver;
using Hoho.Android.UsbSerial.Util;
using Hoho.Android.UsbSerial.Extensions;
using System.Text;

namespace TermDroid
{
	[Activity(Label = "WELSANIA.WMS", MainLauncher = true, Icon = "@drawable/x71", ScreenOrientation = ScreenOrientation.Portrait,  Theme="@style/AzTheme")]
	public class MainActivity : Activity {
		/// <summary>
		/// Panels replaced by setPanel stay below the top. For example, with [A, B],
		/// removeCurrentPanel drops B, and setForm(null) then pops A and shows it, pushing it back.
		/// </summary>
		public Stack panels = new Stack();
		private MediaPlayer mp; 
		private Thread thScan = null;
		private AutoResetEvent thEvent = new AutoResetEvent (false);
		private BlueToothManager manager;
		private BtMessageHandler messageHandler;
		private bool isClose = false;
		private ScanBroadcastReceiver sbr;
		
		private IUsbSerialPort port = null;
		private UsbManager usbManager = null;
		private SerialInputOutputManager serialIoManager;
		private ISharedPreferences prefs;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			AppDomain app = AppDomain.CurrentDomain;
			app.UnhandledException += new UnhandledExceptionEventHandler(HandleExceptions);

			

			Window.SetSoftInputMode (SoftInput.AdjustResize);
			// A server certificate is accepted only when the platform reports no SSL policy
			// errors.
			ServicePointManager.ServerCertificateValidationCallback +=
				(sender, certificate, chain, sslPolicy) => { return sslPolicy == SslPolicyErrors.None; };
			SetContentView(Resource.Layout.Main);
			ActionBar.Title = "WELSANIA.WMS";
			// This is the beep played by Sound, and its audio attributes are set to media usage
			// below.
			mp = MediaPlayer.Create(this, Resource.Raw.beep);
			
			AudioAttributes.Builder attrBuilder = new AudioAttributes.Builder ();
			attrBuilder.SetUsage (AudioUsageKind.Media);
			attrBuilder.SetContentType (AudioContentType.Music);
			AudioAttributes attr = attrBuilder.Build ();
			mp.SetAudioAttributes (attr);
			
			prefs = PreferenceManager.GetDefaultSharedPreferences(this);
			MobileBarcodeScanner.Initialize (this.Application);
			messageHandler = new BtMessageHandler (this);
			manager = new BlueToothManager(messageHandler);
			usbManager = this.GetSystemService(Context.UsbService) as UsbManager;
			
			// prefs must already be loaded at this point, because isHideStatusBar returns false
			// while prefs is null.
			if (isHideStatusBar())
			{
				Window.AddFlags(WindowManagerFlags.Fullscreen);
				Window.ClearFlags(WindowManagerFlags.ForceNotFullscreen);
			}
			
			// The first form is built locally with no server call, and setForm turns it into a
			// LoginForm panel because of its "LoginForm" class name.
			Form form = new Form ("Регистрация", "LoginForm");
			setForm(form, null, false);
		}
		
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.menu_main, menu);
			return base.OnPrepareOptionsMenu(menu);
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.preferences:
					StartActivity(new Android.Content.Intent(this, typeof(PrefActivity)));
					return true;
				case Resource.Id.exit:
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}
		
		private static void HandleExceptions (object sender, UnhandledExceptionEventArgs e) {
			Exception   ex   = (Exception)e.ExceptionObject;
			throw new Exception (ex.Message + " " + ex.StackTrace);
		}
		
		protected override void OnResume()
		{
			base.OnResume();
			// Bluetooth runs only when the BlueTooth preference is true. It is cancelled before
			// Start, so each resume restarts it from a stopped state.
			if (manager != null && getBlueToothPrefs()) {
				manager.Cancel ();
				manager.Start("",200, false);
			}
			
			// Both preferences default to TermDroidIntent constants, so this test fails only when
			// prefs is null or a stored value is null. A new receiver is registered on each resume
			// and removed in OnPause.
			if (getScanBroadcastAction () != null && getScanBroadcastExtra() != null) {
				sbr = new ScanBroadcastReceiver();
				sbr.Intent_string_extra = getScanBroadcastExtra ();
				sbr.ScanEvent += ScanReceive;
				RegisterReceiver(sbr, new IntentFilter(getScanBroadcastAction ()));
			}
		}
		
		protected override void OnStart ()
		{
			base.OnStart ();
		}
		
		protected override void OnPause()
		{
			base.OnPause();
			if (sbr != null) {
				sbr.ScanEvent -= ScanReceive;
				UnregisterReceiver(sbr);
			}
		}
		
		protected override void OnStop ()
		{
			base.OnStop ();
			if (manager != null) manager.Cancel();
		}
		
		public void setForm(Form form, MethodObject resObj, bool isCloseForm) {
			// For a null form, the top panel is popped and shown again, which pushes it back. On
			// an empty stack, Pop throws and the message appears in an alert instead.
			if (form==null) {  // close form
				try {
					BasePanel pan = (BasePanel)panels.Pop();
					showPanel(pan);
				} catch (InvalidOperationException e) {
					new AlertDialog.Builder(this).SetMessage(e.Message).SetTitle("Внимание!").Create().Show();
				}
			} else
			{	
				// The panel class is chosen by form class name, and unknown names fall through to
				// DynForm. If a LoginForm constructor throws, the activity is finished and nothing
				// is shown.
				switch (form.getFormClass ()) {
					case "LoginForm":
						BasePanel nextPanel = null;
						try
						{
							nextPanel = new LoginForm(this, form, resObj);
						}
						catch
						{
							this.Finish();
							break;
						}
						setPanel(nextPanel, isCloseForm);
						break;
					case "SettingsForm":
						setPanel(new WmsSettings(this, form, resObj), isCloseForm);
						break;
					case "MainMenuForm":
						setPanel(new ru.az.Terminal.Container.MainMenuForm(this, form, resObj), isCloseForm);
						break;
					case "MenuForm":
						setPanel(new ru.az.Terminal.Container.MenuForm(this, form, resObj), isCloseForm);
						break;
					case "ImageForm":
						setPanel(new ru.az.Terminal.Container.ImageForm(this, form, resObj), isCloseForm);
						break;
					default:
						setPanel(new ru.az.Terminal.Container.DynForm(this, form, resObj), isCloseForm);
						break;
				}
			}
		}
		
		/// <summary>
		/// The current top stays on the stack, but its timer is stopped and its fragment removed.
		/// On an empty stack, Peek throws InvalidOperationException, which is ignored so the first
		/// panel is shown normally.
		/// </summary>
		private void setPanel(BasePanel panel, bool isCloseForm) {
			try {
				BasePanel pan = (BasePanel)panels.Peek();
				pan.setTimerState(false);
				
				FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
				fragmentTransaction.Remove(pan);
				fragmentTransaction.Commit();
			} catch (InvalidOperationException) {
			}
			showPanel(panel);
		}
		
		/// <summary>
		/// The back press is swallowed, so the back key never closes the activity or pops a panel.
		/// </summary>
		public override void OnBackPressed()
		{
			return;
		}
		
		public override bool DispatchKeyEvent(KeyEvent e)
		{
			// The volume keys are consumed on both down and up, so they neither change the volume
			// nor reach a panel.
			if (e.Action == KeyEventActions.Up) {
				if (e.KeyCode == Keycode.VolumeDown)
				{
					return true;
				}
				if (e.KeyCode == Keycode.VolumeUp)
				{
					return true;
				}
				// Enter, NumpadEnter and F1 to F12 are handled on key-up only; their
				// key-down is swallowed below so the action never fires twice.
				if ((e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter) || (e.KeyCode>= Keycode.F1 && e.KeyCode<=Keycode.F12)) {
					BasePanel pan = (BasePanel)panels.Peek();
					if (pan != null) {
						// Function keys pass their Keycode name, for example "F10", which matches
						// action keys such as LoginForm's F10 cancel. Both Enter keys become
						// "Return".
						String keyEvent = e.KeyCode.ToString();
						if (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter) {
							keyEvent = "Return";
						}
						pan.execByKey(keyEvent);
					}
					return true;
				}
			} else if (e.Action == KeyEventActions.Down) {
				if (e.KeyCode == Keycode.VolumeDown)
				{
					return true;
				}
				if (e.KeyCode == Keycode.VolumeUp)
				{
					return true; 
				}
				if ((e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter) || (e.KeyCode>= Keycode.F1 && e.KeyCode<=Keycode.F12)) {
					return true;
				}
			}
				
			return base.DispatchKeyEvent(e);
			
		}
		
		/// <summary>
		/// Replace swaps the fragment in the container, then the panel is pushed and its timer
		/// started, so after this call the shown panel is the top of the stack.
		/// </summary>
		private void showPanel(BasePanel panel){
			FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
			fragmentTransaction.Replace(Resource.Id.fragment_container, panel);
			fragmentTransaction.Commit();
			panels.Push(panel);
			panel.setTimerState(true);
		}
		
		//удаление панели  из формочкра
		public void removeCurrentPanel() {
			// The top panel is popped, its timer stopped and its fragment removed, and no other
			// panel is shown. The container stays empty until setForm displays something.
			if (panels.Count == 0) return;
			try {
				BasePanel pan = (BasePanel)panels.Pop();
				pan.setTimerState(false);
				FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
				fragmentTransaction.Remove(pan);
				fragmentTransaction.Commit();
			} catch (InvalidOperationException) {
			}
		}
		
		//получение активной панели
		public BasePanel getCurrentPanel() {
			// This returns null instead of letting Peek throw when no panel is on the stack.
			if (panels.Count == 0) return null;
			return (BasePanel)panels.Peek();
		}
		private void Scan() {
			thEvent.Set ();
		}
		
		public void Sound()
		{
			mp.Start();
		}
		
		public bool getBlueToothPrefs()
		{
			if (prefs != null)
				return prefs.GetBoolean("BlueTooth", false);
			return false;
		}
		
		/// <summary>
		/// The default is true when preferences are loaded, but false when prefs is null.
		/// </summary>
		public bool isUseActionBar()
		{
			if (prefs != null)
				return prefs.GetBoolean("UseActionBar", true);
			return false;
		}
		
		public bool isHideStatusBar()
		{
			if (prefs != null)
				return prefs.GetBoolean("HideStatusBar", false);
			return false;
		}
		
		public String getScanBroadcastAction()
		{
			if (prefs != null)
				return prefs.GetString("ScanIntentAction", TermDroidIntent.INTENT_ACTION);
			return null;
		}
		
		public String getScanBroadcastExtra()
		{
			if (prefs != null)
				return prefs.GetString("ScanIntentExtra", TermDroidIntent.INTENT_STRING_EXTRA);
			return null;
		}
		
		/// <summary>
		/// Runs through ScanEvent after each broadcast. An empty or null barcode is ignored, and
		/// any other barcode is tagged CODE39 and handed to the top panel.
		/// </summary>
		private void ScanReceive() {
			if (sbr != null)
				if (!String.IsNullOrEmpty (sbr.BarcodeString)) {
					BarCodeData barCodeData = new BarCodeData(sbr.BarcodeString, BarCodeType.CODE39);
					BasePanel currentPanel = (BasePanel)panels.Peek();
					if (currentPanel != null ) {
						currentPanel.setBarCode(barCodeData);
					};
				}
		}
		
		/// <summary>
		/// Receives scanner broadcasts for the action registered in OnResume. It reads the barcode
		/// from the extra named by Intent_string_extra, then raises ScanEvent.
		/// </summary>
		public class ScanBroadcastReceiver: BroadcastReceiver
		{
			private String barcodeString;

			public delegate void ScanEventHandler();
			
			public event ScanEventHandler ScanEvent;
			
			private String intent_string_extra;
			
			public override void OnReceive(Context context, Intent intent)
			{
				try {
					// The extra is first read as a byte array and decoded as UTF-8, and as a plain
					// string only when no byte array is present.
					byte[] barcodeByteArray = intent.GetByteArrayExtra(intent_string_extra);

					if (barcodeByteArray == null) {
						BarcodeString = intent.GetStringExtra(intent_string_extra);
					} else{
						BarcodeString = Encoding.UTF8.GetString(barcodeByteArray, 0, barcodeByteArray.Length);
					}

					// Any exception in this handler, including a ScanEvent with no subscriber, is
					// shown as a short toast and not rethrown.
					ScanEvent();
				} catch(Exception e) {
					Toast.MakeText(context, e.Message, ToastLength.Short).Show();
				}
			}
	
			public String BarcodeString
			{
				get { return barcodeString; }
				set { barcodeString = value; }
			}
		
			public String Intent_string_extra {
				get => intent_string_extra;
				set => intent_string_extra = value;
			}
		}
		
		/// <summary>
		/// Broadcasts an action intent asking the scanner service to disable its scanner input
		/// plugin.
		/// </summary>
		public virtual void intent_scanner_disable()
		{
			Intent disableIntent = new Intent();
			disableIntent.SetAction ("com.symbol.datawedge.api.ACTION");
			disableIntent.PutExtra ("com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN", "DISABLE_PLUGIN");
			SendBroadcast(disableIntent);
		}
		
		/// <summary>
		/// Does the opposite of intent_scanner_disable: it sends the same action with
		/// ENABLE_PLUGIN.
		/// </summary>
		public virtual void intent_scanner_enable()
		{
			Intent enableIntent = new Intent();
			enableIntent.SetAction ("com.symbol.datawedge.api.ACTION");
			enableIntent.PutExtra ("com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN", "ENABLE_PLUGIN");
			SendBroadcast(enableIntent);
		}
	}
}
