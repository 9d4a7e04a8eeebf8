/*
 * Wraps an inflated Button whose caption is the ControlData's data string. The button fills the
 * width at 40 dip high, cannot take focus by touch or keys, and carries no value.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;


namespace ru.az.Terminal.Container
{
    public class ButtonControl : BaseControl
    {
        Button btnView;
        public ButtonControl(Context context, ControlData data) :
            base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            btnView = (Button)inflater.Inflate(Resource.Layout.BtnControl, null);
            btnView.Text = data.getData();

            btnView.LayoutParameters = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 40, base.Context.Resources.DisplayMetrics), 10);
            btnView.FocusableInTouchMode = false;
            btnView.Focusable = false;

            // Styling runs after btnView is assigned because setFontStyle reads it through
            // getControl.
            setFontStyle();
            AddView(btnView, 0);
            
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override View getControl()
        {
            return btnView;
        }

        public override string getValue()
        {
            return null;
        }

        public override bool setFocus()
        {
            // Returns true only for an enabled button, and the immediate ClearFocus leaves the
            // button without focus.
            if (btnView.Enabled)
            {
                btnView.RequestFocus();
                btnView.ClearFocus();
                return true;
            }
            return false;
        }



    }
}
