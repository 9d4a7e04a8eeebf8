using Android.OS;
using Android.Runtime;
using Android.Widget;
using System;
using System.Linq;
using System.Text;
using TermDroid;

namespace ru.az.BarCode
{
    /// <summary>
    /// Dispatches Bluetooth scanner messages by Message.What, with the codes from Constants that the
    /// sender uses.
    /// </summary>
    public class BtMessageHandler : Handler
    {
        private const int BTM_RESULTDATA = Constants.MESSAGE_READ;
        private const int BTM_CONNECTED_DEVICE_NAME = Constants.MESSAGE_DEVICE_NAME;
        private const int BTM_TOAST = Constants.MESSAGE_TOAST;

        MainActivity context;
        public BtMessageHandler(MainActivity _context)
        {
            this.context = _context;
        }

        public override void HandleMessage(Message msg)
        {
            switch (msg.What)
            {
                case BTM_RESULTDATA: // Processing message from BT-scanner
                    // A null or empty payload is ignored.
                    string resultData = msg.Obj?.ToString() ?? "";
                    if (!String.IsNullOrEmpty(resultData))
                    {
                        // The read goes to the top panel as BarCodeType.ANY. The sound plays
                        // whenever a top panel exists, whether or not that panel used the read.
                        BarCodeData scanResult = new BarCodeData(resultData, BarCodeType.ANY);
                        var panel = (TermDroid.BasePanel)context.panels.Peek();
                        if (panel != null)
                        {
                            panel.setBarCode(scanResult);
                            context.Sound();
                        }
                    }
                    break;
                case BTM_CONNECTED_DEVICE_NAME:
                    if (context != null)
                    {
                        Android.Widget.Toast.MakeText(context, "Connected to " + msg.Data.GetString(Constants.DEVICE_NAME) + ".", ToastLength.Short).Show();;
                    }
                    break;
                case BTM_TOAST:
                    Android.Widget.Toast.MakeText(context, msg.Obj?.ToString()??"Empty message", ToastLength.Short).Show();;
                    break;
                default:
                    break;
            }

        }
    }
}
