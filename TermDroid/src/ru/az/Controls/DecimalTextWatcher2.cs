/*
 * Corrects a NumberBox's whole text after every change instead of blocking keystrokes:
 * AfterTextChanged runs ProcessInput on the full content and writes the result back. ProcessInput
 * maps '.' and ',' to the culture's separator and truncates the text at the first point that
 * breaks the decimal shape. It uses MaxScale minus Precision as the integer-digit limit and
 * Precision as the decimal limit. Each branch also shows a short toast naming the branch or the
 * counts.
 */
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;
using Java.Lang;
using System;
using Console = System.Console;
using SpanState = Android.Text.SpanTypes;

namespace ru.az.Controls
{
    public class DecimalTextWatcher2 : Java.Lang.Object,ITextWatcher,Android.Text.INoCopySpan
        {

        private NumberBox field;
        private Context context;
        public DecimalTextWatcher2(Context context, NumberBox field)
        {
            this.field = field;
            this.context = context;
        }

        public void AfterTextChanged(IEditable s)
        {
            // Detaching the watcher before Replace keeps the replacement from firing
            // AfterTextChanged again and recursing. The watcher is reattached once the text is
            // set.
            field.RemoveTextChangedListener(this);

            var newInput = s.ToString();

            // Perform your text input validation/corrections here
            s.Replace(0, s.Length(), ProcessInput(newInput));

            field.AddTextChangedListener(this);
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }
       
        string ProcessInput(string input)
        {
            char floatSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];

            string strInsert = input
                .Replace('.', floatSeparator)
                .Replace(',', floatSeparator);

            char[] c = strInsert.ToCharArray();
            int scaledDigits = 0;
            int decimalDigits = 0;
            bool isSeparator = false;
            // Any character that is neither a digit nor the separator cuts the text just before
            // it, a minus sign included, so "12a3" becomes "12" and "-5" becomes empty. A second
            // separator cuts the same way: "1.2.3" becomes "1.2".
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == floatSeparator) // seperator
                {
                    Toast.MakeText(context, "separator " + i.ToString(), ToastLength.Short).Show();
                    if (isSeparator)
                        return strInsert.Substring(0, i);
                    else if (scaledDigits > (field.MaxScale - field.Precision))
                    {
                        Toast.MakeText(context, "separator 1 " + i.ToString(), ToastLength.Short).Show();
                        // Excess integer digits are trimmed to the limit, and everything from the
                        // separator on is kept. With MaxScale 5 and Precision 2, "12345.6" becomes
                        // "123.6", and the decimal part is not rechecked on this path.
                        return strInsert.Substring(0, field.MaxScale - field.Precision) + strInsert.Substring(strInsert.IndexOf(c[i]));
                    }
                    else if (field.Precision == 0 || field.Precision < strInsert.Length - i - 1)
                    {
                        Toast.MakeText(context, "separator 2 " + i.ToString(), ToastLength.Short).Show();
                        // The decimals are cut to Precision. With Precision 2, "1.2345" becomes
                        // "1.23"; with Precision 0, "12.3" becomes "12".
                        return strInsert.Substring(0, i + (field.Precision == 0 ? 0 : field.Precision + 1));
                    }
                    isSeparator = true;
                }
                else if (Char.IsDigit(c[i]))
                {
                    if (!isSeparator)
                    {
                        scaledDigits++;
                        Toast.MakeText(context, "scaleddigits++", ToastLength.Short).Show();
                    }
                    else
                    {
                        decimalDigits++;
                        Toast.MakeText(context, "decimaldigits++", ToastLength.Short).Show();
                    }
                }
                else
                {
                    Toast.MakeText(context, "character", ToastLength.Short).Show();
                    return strInsert.Substring(0, i);
                }
            }
            // With no separator the same limit cuts the tail, so "12345" becomes "123".
            if (scaledDigits > (field.MaxScale - field.Precision))
            {
                Toast.MakeText(context, "last " + scaledDigits.ToString() + " " + decimalDigits.ToString(), ToastLength.Short).Show();
                return strInsert.Substring(0, field.MaxScale - field.Precision);
            }

            else
            {
                Toast.MakeText(context, "last2 " + scaledDigits.ToString() + " " + decimalDigits.ToString(), ToastLength.Short).Show();
                return strInsert;
            }

        }



    }
}
