// Stand-in for small Android namespaces: Util, Media, Net, Provider, Hardware.Usb, and the namespaces the app
// imports without using (Database, Animation, Views.InputMethods).
using System.IO;
using Android.Content;
using Android.Host;

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        internal float Density { get { return 1f; } }
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return unit == ComplexUnitType.Px ? value : value * metrics.Density;
        }
    }
}

namespace Android.Media
{
    public enum AudioUsageKind
    {
        Media = 1,
    }

    public enum AudioContentType
    {
        Music = 2,
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder SetUsage(AudioUsageKind usage) { return this; }
            public Builder SetContentType(AudioContentType type) { return this; }
            public AudioAttributes Build() { return new AudioAttributes(); }
        }
    }

    /// <summary>Plays nothing: prints the sound's resource name when started.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private string name;

        public static MediaPlayer Create(Context context, int resid)
        {
            return new MediaPlayer { name = Android.Views.ResourceFiles.Name(resid) };
        }

        public void SetAudioAttributes(AudioAttributes attributes) { }

        public void Start()
        {
            Device.Print("sound: " + name);
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        internal Uri(string filePath) { FilePath = filePath; }
        internal string FilePath { get; private set; }
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ExtraOutput = "output";
    }
}

namespace Android.Hardware.Usb
{
    public class UsbManager : Java.Lang.Object
    {
    }
}

// The app imports these namespaces without using a type from them; one type each makes them exist.
namespace Android.Database
{
    public interface ICursor
    {
    }
}

namespace Android.Animation
{
    public class Animator : Java.Lang.Object
    {
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
    }
}
