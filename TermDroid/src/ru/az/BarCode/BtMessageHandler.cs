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
    /// Dispatches Bluetooth scanner messages by Message.What. The codes 2, 4 and 5 must match what
    /// the sender sets.
    /// </summary>
    public class BtMessageHandler : Handler
    {
        private const int BTM_RESULTDATA = 2;
        private const int BTM_CONNECTED_DEVICE_NAME = 4;
        private const int BTM_TOAST = 5;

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
                        // The device name is read from the "device_name" bundle key.
                        Android.Widget.Toast.MakeText(context, "Connected to " + msg.Data.GetString("device_name") + ".", ToastLength.Short).Show();;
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
