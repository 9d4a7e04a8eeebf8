// Stand-in for Android.Graphics: colours parsed as Android parses them, paints and drawables that keep
// their settings, and bitmaps that hand on to SkiaSharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        private static readonly Dictionary<string, uint> names = new Dictionary<string, uint>
        {
            { "black", 0xFF000000 }, { "darkgray", 0xFF444444 }, { "gray", 0xFF888888 }, { "lightgray", 0xFFCCCCCC },
            { "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 }, { "green", 0xFF00FF00 }, { "blue", 0xFF0000FF },
            { "yellow", 0xFFFFFF00 }, { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF }, { "aqua", 0xFF00FFFF },
            { "fuchsia", 0xFFFF00FF }, { "darkgrey", 0xFF444444 }, { "grey", 0xFF888888 }, { "lightgrey", 0xFFCCCCCC },
            { "lime", 0xFF00FF00 }, { "maroon", 0xFF800000 }, { "navy", 0xFF000080 }, { "olive", 0xFF808000 },
            { "purple", 0xFF800080 }, { "silver", 0xFFC0C0C0 }, { "teal", 0xFF008080 },
        };

        private readonly uint argb;
        private Color(uint argb) { this.argb = argb; }

        public static Color Black { get { return new Color(names["black"]); } }
        public static Color White { get { return new Color(names["white"]); } }
        public static Color Red { get { return new Color(names["red"]); } }
        public static Color Green { get { return new Color(names["green"]); } }
        public static Color Blue { get { return new Color(names["blue"]); } }
        public static Color Yellow { get { return new Color(names["yellow"]); } }
        public static Color Gray { get { return new Color(names["gray"]); } }
        public static Color LightGray { get { return new Color(names["lightgray"]); } }

        /// <summary>#RRGGBB, #AARRGGBB or one of Android's colour names; anything else throws.</summary>
        public static Color ParseColor(string text)
        {
            uint value;
            if (text.Length > 0 && text[0] == '#' && (text.Length == 7 || text.Length == 9)
                && uint.TryParse(text.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                return new Color(text.Length == 7 ? value | 0xFF000000 : value);
            if (names.TryGetValue(text.ToLowerInvariant(), out value)) return new Color(value);
            throw new ArgumentException("Unknown color");
        }

        public static implicit operator int(Color color) { return unchecked((int)color.argb); }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
    }

    public class Typeface : Java.Lang.Object
    {
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Multiply = 13,
        }
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style
        {
            Stroke = 1,
        }

        public Color Color { get; set; }
        public void SetStyle(Style style) { }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal SKBitmap Image;
        internal Bitmap(SKBitmap image) { Image = image; }

        public int Width { get { return Image.Width; } }
        public int Height { get { return Image.Height; } }

        public class Config : Java.Lang.Object
        {
            public static readonly Config Rgb565 = new Config();
        }

        public class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static readonly CompressFormat Webp = new CompressFormat(SKEncodedImageFormat.Webp);
            internal readonly SKEncodedImageFormat Format;
            private CompressFormat(SKEncodedImageFormat format) { Format = format; }
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return Image.Encode(stream, format.Format, quality);
        }

        public void Recycle()
        {
            Image.Dispose();
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string path, Options options)
        {
            return Decode(File.ReadAllBytes(path), options);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return Decode(new ReadOnlySpan<byte>(data, offset, length).ToArray(), new Options());
        }

        private static Bitmap Decode(byte[] data, Options options)
        {
            SKBitmap image = SKBitmap.Decode(data);
            if (image == null) return null;
            options.OutWidth = image.Width;
            options.OutHeight = image.Height;
            if (options.InJustDecodeBounds)
            {
                image.Dispose();
                return null;
            }
            int sample = Math.Max(1, options.InSampleSize);
            if (sample > 1)
            {
                SKBitmap scaled = image.Resize(new SKImageInfo(Math.Max(1, image.Width / sample), Math.Max(1, image.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear));
                image.Dispose();
                image = scaled;
            }
            return new Bitmap(image);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) { }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape shape) { Paint = new Android.Graphics.Paint(); }
        public Android.Graphics.Paint Paint { get; private set; }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}
