// Stand-in for UsbSerialForAndroid: the app only declares fields of these types.
namespace Hoho.Android.UsbSerial.Driver
{
    public interface IUsbSerialPort
    {
    }
}

namespace Hoho.Android.UsbSerial.Util
{
    public class SerialInputOutputManager
    {
    }
}

namespace Hoho.Android.UsbSerial.Extensions
{
    public static class UsbManagerExtensions
    {
    }
}
