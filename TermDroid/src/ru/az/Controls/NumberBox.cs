/*
 * An EditText that reparses its text on every change and keeps the result as a RefNumber, so
 * NumberValue follows what the user typed. Setting Value writes both the text and the number.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace ru.az.Controls
{
    /// <summary>
    /// Decimal field: NumberValue follows the text as it is typed (current culture; empty or
    /// unparsable text gives null).
    /// </summary>
    public class NumberBox : EditText
    {
        public NumberBox(Context context, IAttributeSet attrs) : base(context)
        {
            MaxScale = 18;
        }

        public int Precision { get; set; }

        public int MaxScale { get; set; }

        public bool AllowNegative { get; set; }

        public RefNumber NumberValue { get; set; }

        public decimal? Value
        {
            get { return NumberValue?.Value; }
            set
            {
                // Setting Text goes through OnTextChanged, which parses the same number in the
                // same culture; NumberValue is then set again directly.
                Text = value == null ? "" : value.Value.ToString(CultureInfo.CurrentCulture);
                NumberValue = value == null ? null : new RefNumber(value.Value);
            }
        }

        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            decimal number;
            // Only a leading sign and a decimal point are accepted, so text with group separators
            // or an exponent gives null.
            NumberValue = decimal.TryParse(text.ToString(), RefNumber.STYLE, CultureInfo.CurrentCulture, out number) ? new RefNumber(number) : null;
        }
    }
}
