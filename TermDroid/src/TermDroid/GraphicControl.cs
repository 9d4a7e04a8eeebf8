/*
 * Builds a single row of coloured text labels from the control data list, in list order, with each
 * entry's key as the text and its value choosing the background colour. An empty list leaves the
 * control with no child views. The row is attached to the control itself, and the overrides below
 * expose no inner view, no value and no focus.
 */
using System;
using System.Collections;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using transport;
using Android.Util;
using ru.az.Terminal.Transport;
using ru.az.Terminal.Container;


namespace TermDroid
{
	/// <summary>
	/// A single row of equal-width coloured labels. The key is the label text and the value names
	/// its colour.
	/// </summary>
	public class GraphicControl : BaseControl
	{
		public GraphicControl (Context context, ControlData data) : base (context, data)
		{
			ArrayList datas = data.getList ();
			if (datas.Count == 0) return;
			
			TableRow table = new TableRow (context);
			table.LayoutParameters = new TableRow.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 10f);
            IEnumerator enc = datas.GetEnumerator();
			int column = 0;
			while (enc.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry)enc.Current;
				TextView label = new TextView(context);
				// Every label gets the same weight of 10 with MATCH_PARENT width, so the row
				// splits its width evenly; for example, 4 entries each take a quarter, less the 1
				// dip side margins.
				TableRow.LayoutParams lp = new TableRow.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 10f);
				lp.LeftMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 1, Context.Resources.DisplayMetrics);
				lp.RightMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 1, Context.Resources.DisplayMetrics);
				label.LayoutParameters = lp;
				label.Gravity = GravityFlags.Center;
                label.Text = de.Key.ToString();
				// White text is the default and is replaced only for the yellow and white
				// backgrounds below.
				label.SetTextColor(Color.White);
				label.SetTextSize(ComplexUnitType.Dip, 18);
				// Only these lowercase names are recognised, and any other value gives grey.
				// Yellow and white use black text so it stays readable.
				if (de.Value.Equals("red"))
					label.SetBackgroundColor(Color.Red);
				else if(de.Value.Equals("blue"))
					label.SetBackgroundColor(Color.Blue);
				else if(de.Value.Equals("yellow"))
				{
					label.SetBackgroundColor(Color.Yellow);
					label.SetTextColor(Color.Black);
				}
				else if(de.Value.Equals("green"))
					label.SetBackgroundColor(Color.Green);
				else if(de.Value.Equals("white"))
				{
					label.SetBackgroundColor(Color.White);
					label.SetTextColor(Color.Black);
				}
				else if(de.Value.Equals("black"))
					label.SetBackgroundColor(Color.Black);
				else
					label.SetBackgroundColor(Color.Gray);
				// The column index matches the count of labels already added, so each label goes
				// after the previous one.
				table.AddView(label, column);
                column++;
            }
			AddView (table);
		}

		/// <summary>
		/// There is no single input view, so this returns null.
		/// </summary>
		public override View getControl()
		{
            return null;
		}

		public override string getValue()
		{
			return null;
		}

		public override bool setFocus()
		{
			return false;
		}
	}	
}
