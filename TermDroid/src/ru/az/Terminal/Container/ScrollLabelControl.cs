/*
 * Read-only text block built from the values of the data's list, one per line; it has no label,
 * takes no focus and returns no value. When the row count is not one it wraps over that many lines
 * and may scroll sideways.
 */
using System;
using Android.Runtime;
using Android.Widget;
using ru.az.Terminal.Transport;
using Android.Content;
using Android.Text.Method;
using Android.Views;
using ru.az.Controls;

namespace ru.az.Terminal.Container
{
    [Register("ru.az.Terminal.Container.ScrollLabelControl")]
    public class ScrollLabelControl : BaseControl
    {
        TextView field;


        public ScrollLabelControl(Context context, ControlData data)
        : base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            field = (TextView)inflater.Inflate(Resource.Layout.ScrollLabel, null);

            field.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 10);
            // Horizontal scrolling is only considered when the row count is not 1.
            if (data.getRows() != 1)
            {
                field.SetLines(data.getRows());
                field.SetSingleLine(false);
                if (data.isHorizontallyScrolling())
                {
                    field.SetHorizontallyScrolling(true);
                    field.MovementMethod = new ScrollingMovementMethod();
                }

            }
            System.Collections.ArrayList items = data.getList();
            // An empty list returns before any text, font style or child view is set, so the
            // control stays with no child.
            if (items.Count == 0) return;

            System.Collections.IEnumerator itemsEnum = items.GetEnumerator();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            while (itemsEnum.MoveNext())
            {
                System.Collections.DictionaryEntry item = (System.Collections.DictionaryEntry)itemsEnum.Current;
                // Null values are skipped: values "First", null and "Third" give "First" and
                // "Third", each followed by a line break.
                if (item.Value == null)
                    continue;

                sb.Append(item.Value);
                sb.AppendLine();

            }

            field.Text = sb.ToString();

            this.setFontStyle();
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


        public override String getValue()
        {
            return null;
        }

        public override bool setFocus()
        {
            return false;
        }
    }
}
