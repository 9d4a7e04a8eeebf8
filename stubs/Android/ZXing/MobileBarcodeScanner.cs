// Stand-in for ZXing.Net.Mobile's camera scanner: the app only initializes it.
namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app)
        {
        }
    }
}
