/*
 * Wraps a ListView, inflated from the listview layout, in a vertical BaseControl and fills it from
 * the ListViewData values of the control's list. After layout it sizes the list to fit all rows.
 * Its value is the control's data string, which setValue can replace, and it never takes focus.
 */
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views.Animations;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics.Drawables;

using transport;
using Android.Util;
using Android.Graphics;
using ru.az.Terminal.Transport;
using ru.az.Terminal.Container;

namespace TermDroid
{
	class ListViewControl : BaseControl
	{
		ListView list;
		string data = null;
		public ListViewControl (Context context, ControlData data) : base (context, data)
		{
			LayoutInflater inflater = LayoutInflater.From (context);
			list = (ListView)inflater.Inflate (Resource.Layout.listview, null);
            LayoutParams lparams = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			this.LayoutParameters = lparams;
			Orientation = Orientation.Vertical;
			this.SetVerticalGravity(GravityFlags.FillVertical);
			// A read-only control disables the list.
			list.Enabled = !data.isReadOnly();
			this.data = data.getData();
			
			List<ListViewData> list_datas = new List<ListViewData>();
			foreach (DictionaryEntry de in data.getList())
			{
				// Values are cast directly, so every entry must hold a ListViewData.
				list_datas.Add((ListViewData)de.Value);
			}

			ListViewAdapter adapter = new ListViewAdapter (context, list_datas, data);
			list.Adapter = adapter;
            // Update the height of the ListView after the adapter has been set
            list.Post(() => AdjustListViewHeight(list));
			AddView (list);
		}
		
		public override View getControl() {
			return list;
		}
		public override string getValue() {
			return data;
		}
        public void setValue(string value)
        {
            this.data = value;
        }
		public override bool setFocus() {
			return false;
		}

        /// <summary>
        /// Sets the list's height to the sum of its rows plus dividers, so the whole list is laid
        /// out at full height. Each row is built anew by the adapter with a null convertView, then
        /// measured at exactly the list's width with unbounded height. The constructor calls this
        /// through Post because the width is only known after layout.
        /// </summary>
        public static void AdjustListViewHeight(ListView listView)
        {
            IListAdapter adapter = listView.Adapter;
            if (adapter == null)
            {
                return;
            }

            int totalHeight = 0;
            int items = adapter.Count;
            int widthMeasureSpec = MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Exactly);

            for (int i = 0; i < items; i++)
            {
                View listItem = adapter.GetView(i, null, listView);
                listItem.Measure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                totalHeight += listItem.MeasuredHeight;
            }

            // Dividers lie between rows, so zero items add none.
            totalHeight += listView.DividerHeight * System.Math.Max(items - 1, 0);

            ViewGroup.LayoutParams layoutParams = listView.LayoutParameters;
            // Relies on the list already having layout params; assigning them back makes the new
            // height take effect.
            layoutParams.Height = totalHeight;
            listView.LayoutParameters = layoutParams;
        }
    }
}
