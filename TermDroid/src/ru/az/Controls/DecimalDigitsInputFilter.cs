/*
 * Filters each edit to a NumberBox so that the resulting text stays a decimal: an optional leading
 * minus sign, at most one separator, at most MaxScale minus Precision integer digits, and at most
 * Precision digits after the separator. FilterFormatted builds the text the edit would produce and
 * scans it. It then either accepts the inserted text, with '.' and ',' turned into the culture's
 * separator, or rejects it by returning an empty string.
 */
using Android.Content;
using Android.Text;
using Android.Widget;
using Java.Lang;
using System;
using Console = System.Console;
using SpanState = Android.Text.SpanTypes;
using Char = System.Char;

namespace ru.az.Controls
{
    class DecimalDigitsInputFilter : Java.Lang.Object, IInputFilter
    {
        private NumberBox field;
        private Context context;

        public DecimalDigitsInputFilter(Context context, NumberBox field)
        {
            this.field = field;
            this.context = context;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // Rejection replaces the inserted text with nothing, so deletions (an empty source)
            // still go through, even on a disabled field.
            if (!field.Enabled)
            {
                return new Java.Lang.String(string.Empty);
            }
            
            string currentText = dest+"";
            string sourceText = source+"";

            char negativeSign = System.Globalization.NumberFormatInfo.CurrentInfo.NegativeSign[0];
            char floatSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
            
            string strInsert = sourceText
                .Replace('.', floatSeparator)
                .Replace(',', floatSeparator);

            // Example with MaxScale 5 and Precision 2: "12.345" fails at the separator because
            // three characters follow it. "1234" fails the final check, with four integer digits
            // against a limit of three.
            string strtest = currentText.Substring(0, dstart) + strInsert + currentText.Substring(dend);
            char[] c = strtest.ToCharArray();
            int scaledDigits = 0;
            bool isSeparator = false;
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == negativeSign)
                {
                    // A minus sign is allowed only as the first character, and only when the field
                    // permits negatives.
                    if (i != 0 || !field.AllowNegative)
                        return new Java.Lang.String(string.Empty);

                }
                else if (c[i] == floatSeparator) // seperator
                {
                    if (isSeparator)
                        return new Java.Lang.String(string.Empty);
                    else if (scaledDigits > (field.MaxScale - field.Precision))
                        return new Java.Lang.String(string.Empty);
                    else if (field.Precision == 0 || field.Precision < strtest.Length - i - 1)
                        return new Java.Lang.String(string.Empty);
                    isSeparator = true;
                }
                else if (Char.IsDigit(c[i]))
                {
                    if (!isSeparator)
                    {
                        scaledDigits++;
                    }
                }
                else
                {
                    return new Java.Lang.String(string.Empty);
                }
            }

            if (scaledDigits > (field.MaxScale - field.Precision))
                return new Java.Lang.String(string.Empty);
            
            return new Java.Lang.String(strInsert);
        }
    }
}
