/*
 * Abstract base for controls that put a caption in column 0 of a table row, sized and styled from
 * the control's data. DateControl, ListControl and NumControl add their view at index 1 with
 * weight 9, so against the weight 3 here the caption takes a quarter of the row width.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ru.az.Terminal.Transport;
using TermDroid;

namespace ru.az.Terminal.Container
{
    [Register("ru.az.Terminal.Container.LabeledControl")]
    public abstract class LabeledControl : BaseControl
    {
        private TextView label;
        public LabeledControl(Context context, ControlData data)
        : base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            label = (TextView)inflater.Inflate(Resource.Layout.TextView, null);
            label.Text = data.getLabel();


            label.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 3);
            this.setLabelFontStyle(data);

            this.AddView(label, 0);



        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

        }

        /// <summary>
        /// Called from the constructor, so an override runs before the subclass constructor body
        /// and cannot use its fields. Sizes and styles of zero or less keep the layout defaults,
        /// and a colour string Color.ParseColor rejects is ignored.
        /// </summary>
        protected virtual void setLabelFontStyle(ControlData data)
        {


            if (data.getLabelFontSize() > 0)
                label.TextSize = data.getLabelFontSize();

            if (!String.IsNullOrEmpty(data.getLabelFontColor()))
            {
                try
                {
                    label.SetTextColor(Color.ParseColor(data.getLabelFontColor()));
                }
                catch (Exception)
                {
                }
            }

            if (data.getLabelFontStyle() > 0)
                label.SetTypeface(null, (TypefaceStyle)data.getLabelFontStyle());

        }

    }
}
