/*
 * Shows a date as a labeled single-line text field: the incoming data is a millisecond count added
 * to a fixed base moment and formatted for display, and the read-only flag disables editing. The
 * field goes into column 1, beside the label that LabeledControl puts in column 0.
 */
using System;
using Android.Runtime;
using Android.Widget;
using ru.az.Terminal.Transport;
using Android.Content;
using Android.Views;

namespace ru.az.Terminal.Container
{

    [Register("ru.az.Terminal.Container.DateControl")]
    public class DateControl : LabeledControl
    {
        /// <summary>
        /// Base moment for the millisecond offsets: data "0" shows 01 01 70 04:00:00 and "86400000"
        /// shows 02 01 70 04:00:00, with separators from the current culture.
        /// </summary>
        private DateTime dateBase = new DateTime(1970, 1, 1, 4, 0, 0, 0);
        private EditText field;
        public DateControl(Context context, ControlData data)
        : base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            field = (EditText)inflater.Inflate(Resource.Layout.TextBox, null);
            field.SetLines(1);
            field.SetSingleLine(true);
            // Null data leaves the field empty; any other value must be a whole number, since
            // long.Parse throws otherwise.
            if (data.getData() != null)
                field.Text = dateBase.AddMilliseconds(long.Parse(data.getData())).ToString("dd/MM/yy HH:mm:ss");
            field.Enabled = !data.isReadOnly();

            field.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 9);

            this.setFontStyle();

            this.AddView(field, 1);

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

        }

        public override View getControl()
        {
            return field;
        }


        /// <summary>
        /// Returns the displayed text, not the millisecond count the field was filled from.
        /// </summary>
        public override String getValue()
        {
            return field.Text;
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

    }
}
