/*
 * Wraps a decimal in a class so it can be null and passed by reference, and converts it to and
 * from text in the invariant culture, whatever the device's locale.
 */
using System.Globalization;

namespace ru.az.Controls
{
    /// <summary>
    /// A decimal held by reference, written and read in the invariant culture.
    /// </summary>
    public class RefNumber
    {
        public const NumberStyles STYLE = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;

        public RefNumber(decimal value)
        {
            Value = value;
        }

        public decimal Value { get; private set; }

        public static RefNumber ParseInvariant(string text)
        {
            decimal number;
            // Null or unparsable text gives null. For example, "-12.5" parses, while "1,5" does
            // not.
            return text != null && decimal.TryParse(text, STYLE, CultureInfo.InvariantCulture, out number) ? new RefNumber(number) : null;
        }

        public string ToStringInvariant()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
