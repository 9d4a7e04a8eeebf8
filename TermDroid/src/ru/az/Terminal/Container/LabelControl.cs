/*
 * Shows the form's data as plain, non-editable text across a whole table row, with no label; it
 * never takes focus.
 */
using System;
using Android.Content;
using Android.Widget;
using ru.az.Terminal.Transport;
using Android.Views;
using ru.az.Controls;
using TermDroid;

namespace ru.az.Terminal.Container
{
    public class LabelControl : BaseControl
    {
        private TextView field;
        public LabelControl(Context context, ControlData data)
        : base(context, data)
        {

            LayoutInflater inflater = LayoutInflater.From(context);
            field = (TextView)inflater.Inflate(Resource.Layout.TextView, null);
            // One row keeps the layout's own line setting; any other count fixes the height to
            // that many lines and lets the text wrap.
            if (data.getRows() != 1)
            {
                field.SetLines(data.getRows());
                field.SetSingleLine(false);
            }
            field.Text = data.getData();


            // Width 0 with weight 10 lets the text fill the whole row.
            field.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 10);


            setFontStyle();

            // Index 0, since no label occupies this row.
            this.AddView(field, 0);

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
        /// Returns the text as it was set from the data.
        /// </summary>
        public override String getValue()
        {
            return field.Text;
        }

        public override bool setFocus()
        {
            return false;
        }
    }
}
