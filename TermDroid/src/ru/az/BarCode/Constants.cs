using System;
using TermDroid;

namespace ru.az.BarCode
{
    /// <summary>
    /// Message codes and keys exchanged between the Bluetooth scanner service and its handler; both
    /// sides must use the same values.
    /// </summary>
    public static class Constants
    {

        // Message types sent from the BluetoothChatService Handler
        public const int MESSAGE_STATE_CHANGE = 1;
        public const int MESSAGE_READ = 2;
        public const int MESSAGE_WRITE = 3;
        public const int MESSAGE_DEVICE_NAME = 4;
        public const int MESSAGE_TOAST = 5;


        // UUID of the SPP service
        public const string UUID_SPP_TEXT =
                "00001101-0000-1000-8000-00805f9b34fb";

        // Key names received from the BluetoothChatService Handler
        public const String DEVICE_NAME = "device_name";
        public const String TOAST = "toast";

    }

}
