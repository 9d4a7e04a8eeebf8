/*
 * Adapts a list of strings to a spinner, styling both the closed selection view and each drop-down
 * row with the font color, size and style from one shared ControlData. Both view methods reuse a
 * recycled view or inflate a layout, set the row text from the list, then apply the style.
 * Exceptions raised while setting text are shown in an alert dialog instead of being thrown.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Animation;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;
using Android.Content.Res;
using System;
using Android.Content;
using ru.az.Terminal.Transport;
using Android.App;

namespace TermDroid
{
    public class SpinnerAdapter : ArrayAdapter
    {
        /// <summary>
        /// The list gives each row its text by position, and data gives the styling that every row
        /// shares.
        /// </summary>
        public Context context;
        public List<String> list;
        public int textViewResourceId;
        public ControlData data;

        public SpinnerAdapter (Context context, int resource, List<String> itemList, ControlData data) : base(context, resource, itemList)
        {
            this.context = context;
            this.list = itemList;
            this.textViewResourceId = resource;
            this.data = data;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            TextView c;
            if (convertView == null)
            {
                LayoutInflater inflater = LayoutInflater.From(context);
                // Rows with no recycled view use the platform's simple drop-down item layout,
                // whose root is a TextView, so the cast below holds.
                convertView = inflater.Inflate(Android.Resource.Layout.SimpleSpinnerDropDownItem, parent, false);
            }

            c = (TextView)convertView;
            if (c == null)
                new AlertDialog.Builder(context).SetMessage("TV null").SetTitle("Внимание!  1").Create().Show();
            try
            {
                c.SetText(list[position], TextView.BufferType.Normal);
            }
            catch (Exception ex)
            {
                 new AlertDialog.Builder(context).SetMessage(ex.Message).SetTitle("Внимание!  1").Create().Show();
            }

            // An unparsable color string makes ParseColor throw, and the empty catch then leaves
            // the layout's color in place.
            if (!String.IsNullOrEmpty(data.getFontColor()))
            {
              
                try
                {
                    c.SetTextColor(Android.Graphics.Color.ParseColor(data.getFontColor()));
                }
                catch (Exception) {
                }         

            }

            // Size and style are applied only when positive, so zero keeps the layout's own
            // values. Style values map to TypefaceStyle, where 1 is bold, 2 italic and 3 bold
            // italic.
            if (data.getFontSize() > 0)
                c.TextSize = data.getFontSize();
            if (data.getFontStyle() > 0)
                c.SetTypeface(null, (TypefaceStyle)data.getFontStyle());

            return convertView;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView c;
            if (convertView == null)
            {
                LayoutInflater inflater = LayoutInflater.From(context);
                convertView = inflater.Inflate(Resource.Layout.SimpleSpinnerItem, parent, false);
            }

            c = (TextView)convertView;

            try
            {
                // The base adapter is handed the non-null view, so it reuses that view and fills
                // it from its items. SetText then writes list[position] over it, skipping null
                // entries.
                c = (TextView)base.GetView(position, convertView, parent);
                if (c == null)
                    new AlertDialog.Builder(context).SetMessage("TV null").SetTitle("Внимание!  2").Create().Show();
                if (list[position] != null)
                    c.SetText(list[position], TextView.BufferType.Normal);
            }
            catch (Exception ex)
            {
                new AlertDialog.Builder(context).SetMessage(ex.Message + " " + c?.ToString() + " " + list[position]).SetTitle("Внимание!  2").Create().Show();
            }

            if (!String.IsNullOrEmpty(data.getFontColor()))
            {
                try
                {
                    c.SetTextColor(Android.Graphics.Color.ParseColor(data.getFontColor()));
                }
                catch (Exception) {
                }
            }

            if (data.getFontSize() > 0)
                c.TextSize = data.getFontSize();
            if (data.getFontStyle() > 0)
                c.SetTypeface(null, (TypefaceStyle)data.getFontStyle());


            return convertView;
        }
    }


}
