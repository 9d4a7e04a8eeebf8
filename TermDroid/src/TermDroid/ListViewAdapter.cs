/*
 * Renders ListViewData rows from the listview_row_item layout, with code and status on the top
 * line and the label below. Fonts, colours and backgrounds come first from the list's ControlData,
 * then from the row's own Style string, which overrides them part by part. A ListViewHolder in
 * each view's Tag keeps the looked-up child views and the row's style, and that style decides
 * whether the view may be reused.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

using transport;

using Android.Util;
using Android.Graphics;
using ru.az.Terminal.Transport;

namespace TermDroid
{
	public class ListViewAdapter : ArrayAdapter<ListViewData>
	{
		/// <summary>
		/// GetView reads rows through base.GetItem, not through this field.
		/// </summary>
		private List<ListViewData> listDatas;
		private Context context;
		/// <summary>
		/// When this is null, no formatting is applied at all, including the row's Style.
		/// </summary>
		public ControlData data;
		private LayoutInflater inflater;

		public ListViewAdapter(Context context, List<ListViewData> listDatas, ControlData data)
	        : base(context, 0, listDatas)
		{
			this.listDatas = listDatas;
			this.context = context;
			this.data = data;
			inflater = LayoutInflater.From(context);
		}

		/// <summary>
		/// Holder pattern: the child views are looked up once per inflated row and kept in the
		/// view's Tag. A row that had a Style is not reused, as its fonts and colours would stay.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ListViewData rowItem = base.GetItem(position);

			ListViewHolder holder;
			// A null convertView short-circuits before its Tag is read. A reused view's Tag must
			// hold a ListViewHolder, which is true for views inflated here.
			if (convertView == null || !string.IsNullOrEmpty(((ListViewHolder)convertView.Tag).style))
			{
				convertView = inflater.Inflate(Resource.Layout.listview_row_item, null);
				holder = new ListViewHolder();
				holder.topText = convertView.FindViewById<TextView>(Resource.Id.topText);
				holder.topTextStatus = convertView.FindViewById<TextView>(Resource.Id.topTextStatus);
				holder.bottomText = convertView.FindViewById<TextView>(Resource.Id.bottomText);
				holder.topLayout = convertView.FindViewById<LinearLayout>(Resource.Id.topLayout);
				holder.bottomLayout = convertView.FindViewById<LinearLayout>(Resource.Id.bottomLayout);
				convertView.Tag = holder;
			}
			else
			{
				holder = (ListViewHolder)convertView.Tag;
			}

            holder.topText.Text = rowItem.Code;
            holder.topTextStatus.Text = rowItem.Status;
            holder.bottomText.Text = rowItem.Label;
			// The style is stored before formatting, so the next reuse check on this view sees it.
			holder.style = rowItem.Style;

			if (data != null)
			{
				// Zero or negative values mean "not set", and the layout's defaults remain.
				if (data.getFontSize() > 0)
				{
					holder.topText.TextSize = data.getFontSize();
					holder.topTextStatus.TextSize = data.getFontSize();
				}
				if (data.getFontStyle() > 0)
				{
					holder.topText.SetTypeface(null, (TypefaceStyle)data.getFontStyle());
					holder.topTextStatus.SetTypeface(null, (TypefaceStyle)data.getFontStyle());
				}
				if (data.getLabelFontSize() > 0)
				{
					holder.bottomText.TextSize = data.getLabelFontSize();
				}
				if (data.getLabelFontStyle() > 0)
				{
					holder.bottomText.SetTypeface(null, (TypefaceStyle)data.getLabelFontStyle());
				}

				// Each colour has its own try, so one bad colour string leaves the other settings
				// applied.
				if (!string.IsNullOrEmpty(data.getFontColor()))
				{
					try 
					{
                        holder.topText.SetTextColor(Color.ParseColor(data.getFontColor()));
                        holder.topTextStatus.SetTextColor(Color.ParseColor(data.getFontColor()));
					}
					catch(Exception) {}
				}
				if (!string.IsNullOrEmpty(data.getLabelFontColor()))
				{
					try 
					{
						holder.bottomText.SetTextColor(Color.ParseColor(data.getLabelFontColor()));
					}
					catch(Exception) {}
				}
				if (!string.IsNullOrEmpty(data.getBackGroundColor()))
				{
					try {
						holder.topLayout.SetBackgroundColor(Color.ParseColor(data.getBackGroundColor()));
					}
					catch(Exception) {}
				}
				if (!string.IsNullOrEmpty(data.getLabelBackGroundColor()))
				{
					try {
						holder.bottomLayout.SetBackgroundColor(Color.ParseColor(data.getLabelBackGroundColor()));
					}
					catch(Exception) {}
				}

				// Style is made of five ';'-separated parts. The first three are
				// "size,style,colour" for the top text, the status and the label, and the last two
				// are the top and bottom backgrounds. Empty parts keep the defaults, as in
				// "14,1,#FF0000;;;;".
				if (!string.IsNullOrEmpty(holder.style))
				{
					// A single try covers the whole style, so the first bad number or colour stops
					// the rest and shows its message in a toast; parts already applied stay. A
					// style with fewer than five ';' parts throws at the missing index and is
					// reported the same way.
					try
					{
						string[] styles = holder.style.Split(';'); 

                        // Appending ",," ensures three fields after Split: "14" becomes "14,,",
                        // giving "14", "" and "", so indexes 1 and 2 always exist.
                        string[] styleTop = (styles[0] + ",,").Split(',');
                        string[] styleTopStatus = (styles[1] + ",,").Split(',');
                        string[] styleLabel = (styles[2] + ",,").Split(',');
						string styleTopBackground = styles[3];
						string styleLabelBackground = styles[4];

						if (!string.IsNullOrEmpty(styleTop[0]))
						{
							holder.topText.TextSize = int.Parse(styleTop[0]);
						}
						if (!string.IsNullOrEmpty(styleTop[1]))
						{
							// The integer is cast straight to TypefaceStyle: 0 normal, 1 bold, 2
							// italic, 3 bold italic.
							holder.topText.SetTypeface(null, (TypefaceStyle)int.Parse(styleTop[1]));
						}
						if (!string.IsNullOrEmpty(styleTop[2]))
						{
							holder.topText.SetTextColor(Color.ParseColor(styleTop[2]));
						}

						if (!string.IsNullOrEmpty(styleTopStatus[0]))
						{
							holder.topTextStatus.TextSize = int.Parse(styleTopStatus[0]);
						}
						if (!string.IsNullOrEmpty(styleTopStatus[1]))
						{
							holder.topTextStatus.SetTypeface(null, (TypefaceStyle)int.Parse(styleTopStatus[1]));
						}
						if (!string.IsNullOrEmpty(styleTopStatus[2]))
						{
							holder.topTextStatus.SetTextColor(Color.ParseColor(styleTopStatus[2]));
						}

                        if (!string.IsNullOrEmpty(styleLabel[0]))
						{
							holder.bottomText.TextSize = int.Parse(styleLabel[0]);
						}
						if (!string.IsNullOrEmpty(styleLabel[1]))
						{
							holder.bottomText.SetTypeface(null, (TypefaceStyle)int.Parse(styleLabel[1]));
						}
						if (!string.IsNullOrEmpty(styleLabel[2]))
						{
							holder.bottomText.SetTextColor(Color.ParseColor(styleLabel[2]));
						}

						if (!string.IsNullOrEmpty(styleTopBackground))
						{
							holder.topLayout.SetBackgroundColor(Color.ParseColor(styleTopBackground));
						}
						if (!string.IsNullOrEmpty(styleLabelBackground))
						{
							holder.bottomLayout.SetBackgroundColor(Color.ParseColor(styleLabelBackground));
						}
					}
					catch (Exception e)
					{
						Toast.MakeText(context, e.Message, ToastLength.Short).Show();
					}
				}
			}
			return convertView;
		}
	}
}
