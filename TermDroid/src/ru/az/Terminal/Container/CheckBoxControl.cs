/*
 * Builds a checkbox row. The base class adds the caption, then the constructor inflates the box,
 * sets its starting state from the control data and places it beside the caption. getValue and
 * getBoolValue both read the box's current Checked state, so they always agree.
 */
using System;
using Android.Content;
using Android.Widget;
using ru.az.Terminal.Transport;
using Android.Views;
using ru.az.Controls;
using Android.Runtime;

namespace ru.az.Terminal.Container
{
    /// <summary>
    /// Checkbox whose value is "1" or "0".
    /// </summary>
    [Register("ru.az.Terminal.Container.CheckBoxControl")]
    public class CheckBoxControl : LabeledControl
    {

        private CheckBox field;

        public CheckBoxControl(Context context, ControlData data)
        : base(context, data)
        {

            LayoutInflater inflater = LayoutInflater.From(context);
            field = (CheckBox)inflater.Inflate(Resource.Layout.CheckBox, null);

            RefNumber num = RefNumber.ParseInvariant(data.getData());
            // Checked for any non-zero number; null or text that does not parse means unchecked.
            field.Checked = (num != null) && (num.Value != Decimal.Zero);
            // Read-only data disables the box, which in turn makes setFocus return false without
            // requesting focus.
            field.Enabled = !data.isReadOnly();

            // Width 0 with weight 9, against the caption's weight 3, gives the box about three
            // quarters of the row.
            field.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 9);

            // Index 1 places the box after the caption that LabeledControl added at index 0.
            this.AddView(field, 1);


        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

        }

        public bool getBoolValue()
        {
            return field.Checked;
        }

        public override View getControl()
        {
            return field;
        }


        public override String getValue()
        {
            return field.Checked ? "1" : "0";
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
