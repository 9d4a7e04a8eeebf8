/*
 * Builds an editable text row. After the base class adds the caption, the constructor inflates the
 * box, sets its line count, initial text and enabled state, and places it at index 1. getValue
 * returns whatever text the box currently holds, including text written by setBarCode. setFocus
 * acts only on an enabled box.
 */
using System;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Views;
using ru.az.Terminal.Transport;
using TermDroid;

namespace ru.az.Terminal.Container
{

    /// <summary>
    /// Free-text field; a scanned barcode replaces its whole text.
    /// </summary>
    [Register("ru.az.Terminal.Container.TextControl")]
    public class TextControl : LabeledControl
    {

        private EditText field;
        public TextControl(Context context, ControlData data)
        : base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            field = (EditText)inflater.Inflate(Resource.Layout.TextBox, null);
            // Any count other than 1 makes it multi-line with that many lines.
            if (data.getRows() != 1)
            {
                field.SetLines(data.getRows());
                field.SetSingleLine(false);
            }
            else
            {
                // One row forces single-line mode, whatever the inflated layout sets.
                field.SetLines(1);
                field.SetSingleLine(true);

            }
            // The initial data is shown as it is, with no parsing or formatting.
            field.Text=data.getData();
            field.Enabled = !data.isReadOnly();

            // Weight 9 against the caption's 3 gives the box about three quarters of the row.
            field.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 9);

            // Without this, RequestFocus in setFocus would not take effect while the device is in
            // touch mode.
            field.FocusableInTouchMode = true;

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


        public override String getValue()
        {
            return field.Text;
        }

        public override bool setFocus()
        {
            if (field.Enabled)
            {

                field.RequestFocus();
                // On Android 9 and later a dialog is briefly shown and dismissed after RequestFocus,
                // so that focus and the keyboard go to the field.
                if (Android.OS.Build.VERSION.SdkInt>=Android.OS.BuildVersionCodes.P)
                {
                    Android.App.Dialog dialog =new Android.App.Dialog(getContext());
                    dialog.Show();
                    dialog.Dismiss();
                    // Releases the managed wrapper of the short-lived dialog once it has been
                    // dismissed.
                    dialog.Dispose();

                }
                
                // True is returned whatever RequestFocus reported.
                return true;
            }
            else
                return false;
        }

        protected override void setBarCode(string code)
        {


            // The text is replaced even when the box is disabled.
            field.Text = code;

        }

    }
}
