/*
 * Labeled numeric input built on NumberBox: the data sets the text and a parsed number, precision
 * and maximum scale come from the control data, a decimal-digits filter checks typing, and a
 * scanned bar code replaces the value. getValue returns the number in invariant form, or an empty
 * string when there is none.
 */
using Android.Content;
using Android.Runtime;
using ru.az.Controls;
using Android.Views;
using ru.az.Terminal.Transport;
using TermDroid;
using System;
using Android.Text;
using Android.Text.Method;
using Android.Widget;

namespace ru.az.Terminal.Container
{

    [Register("ru.az.Terminal.Container.NumControl")]
    public class NumControl : LabeledControl
    {


        private NumberBox field;
        public NumControl(Context context, ControlData data)
        : base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            field = (NumberBox)inflater.Inflate(Resource.Layout.NumberBox, null);
            field.Enabled = !data.isReadOnly();
            field.Precision = data.getPrecision();
            // Zero or less keeps the NumberBox default maximum scale.
            if (data.getMaxScale() > 0)
                field.MaxScale = data.getMaxScale();

            field.SetLines(1);
            field.SetSingleLine(true);
            // Text and NumberValue come from the same string, and the parse uses the invariant
            // culture, so "12.5" reads with a point as the decimal separator.
            if (data.getData() != null)
            {
                field.Text = data.getData();
                field.NumberValue = RefNumber.ParseInvariant(data.getData());
            }




            field.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 9);


            field.FocusableInTouchMode = true;

            this.setFontStyle();

            this.AddView(field, 1);

            field.SetFilters(new IInputFilter[] { new DecimalDigitsInputFilter(Context, field) });

            // The phone input class asks for a dial-pad style keyboard.
            field.InputType = Android.Text.InputTypes.ClassPhone | Android.Text.InputTypes.NumberFlagDecimal;





        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

        }

        public override View getControl()
        {
            return field;
        }


        public override String getValue()
        {
            return field.NumberValue==null?string.Empty:field.NumberValue.ToStringInvariant();
        }

        public override bool setFocus()
        {
            if (field.Enabled)
            {

                field.RequestFocus();
                return true;
            }
            else
                return false;
        }

        protected override void setBarCode(string code)
        {

            // Read in the invariant culture, as the form's data is; a code that is not a number
            // clears the field.
            field.Value = RefNumber.ParseInvariant(code)?.Value;
            // Requests a redraw so the new value shows.
            field.Invalidate();

        }

    }
}
