/*
 * Builds a grid of container cells from ControlData. The list is first padded with empty entries
 * up to the maximum. Each entry then becomes a bordered vertical cell, holding a frame of images
 * and texts, and is placed into rows of a TableLayout. Cells with an id show counts, status
 * markings and place, and the cell whose key equals the control's data blinks. Entries without an
 * id are drawn as gray crossed cells. The control takes no input: getControl and getValue return
 * null and setFocus returns false.
 */
using System;
using System.Collections;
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
	public class ContainerControl : BaseControl
    {
		public ContainerControl(Context context, ControlData data) : base (context, data)
		{
			int MaxContainers = data.getMaxContainers();
			int Columns = data.getColumnsCount();
			ArrayList Containers = data.getList();
			// An empty list returns before any view is added, so the control stays blank instead
			// of showing only placeholder cells.
			if (Containers.Count == 0) return;
			// Padding entries have an empty key and id, so they take the gray crossed branch
			// below. With MaxContainers 6 and four entries, entries named empty4 and empty5 are
			// added.
			while (Containers.Count < MaxContainers)
			{
				Containers.Add(new DictionaryEntry("", new ContainerData("", "empty" + Containers.Count.ToString(), null, null, null, null, "Status")));
			}
			string Current = data.getData();
			int Column = 0;
            TableLayout table = new TableLayout(context);
			table.LayoutParameters = new TableLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 10f);
			table.StretchAllColumns = true;
			TableRow row = null;
			// One animation object is shared by all cells. It fades between 0.2 and 0.8 alpha over
			// 300 ms, reversing forever, and is started only on the current cell.
			Animation animation = new AlphaAnimation(0.2f, 0.8f);
			animation.Duration = 300;
			animation.Interpolator = new AccelerateInterpolator();
			animation.RepeatCount = Animation.Infinite;
			animation.RepeatMode = RepeatMode.Reverse;
			LayoutInflater inflater = LayoutInflater.From(context);
			// This stroked rectangle is the default border of every cell; SetBackgroundColor on a
			// cell replaces it.
			ShapeDrawable drawable = new ShapeDrawable (new RectShape ());
			drawable.Paint.SetStyle (Paint.Style.Stroke);
			drawable.Paint.Color = Android.Graphics.Color.Black;

			IEnumerator enc = Containers.GetEnumerator();
			// These params are shared by every cell, frame and row. Their margins are converted
			// from dp to pixels with the screen density.
			TableRow.LayoutParams lp0 = new TableRow.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 10f);
			lp0.TopMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 3, Context.Resources.DisplayMetrics);
			lp0.LeftMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 1, Context.Resources.DisplayMetrics);
			lp0.RightMargin = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 1, Context.Resources.DisplayMetrics);
			while (enc.MoveNext())
			{
                DictionaryEntry de = (DictionaryEntry)enc.Current;
                // Entries with a null value are skipped and do not advance the column count.
                if (de.Value == null) continue;
				ContainerData cd = (ContainerData)de.Value;
				
				LinearLayout container = new LinearLayout(context);
				container.LayoutParameters = lp0;
				container.Orientation = Orientation.Vertical;
				container.Background = drawable;
				FrameLayout frame = (FrameLayout)inflater.Inflate(Resource.Layout.container, null);
				container.AddView (frame);
				frame.LayoutParameters = lp0;

				if (cd.Id != null && cd.Id.Length > 0)
				{
					ImageView imageContainer = (ImageView)inflater.Inflate(Resource.Layout.container_img, null);
					frame.AddView(imageContainer);
					// A colour string that ParseColor rejects is ignored, leaving the border
					// background.
					if (cd.Color != null && cd.Color.Length > 0)
					{
						try
						{
							container.SetBackgroundColor(Android.Graphics.Color.ParseColor(cd.Color));
						}
						catch (Exception) { }
					}
					
					// A plan count takes precedence: the cell shows the selected image and a large
					// bold count, and skips the container image and gray background of the other
					// branch.
					if (cd.Plancount != null)
					{
						TextView textPlan = new TextView(context);
						textPlan.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
						textPlan.Text = cd.Plancount;
						textPlan.TextSize = 20;
						textPlan.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
						imageContainer.SetImageResource(Resource.Drawable.selected);
						frame.AddView(textPlan);
					}
					else
					{
						// Without a plan count, a container image is shown at bottom left when
						// there is a fixed count or the status is CONTAINER. The cell then turns
						// light gray unless its status is PROTOTYPE, which overrides any colour
						// set above.
						if (cd.Fixedcount != null || (cd.Status != null && cd.Status.Equals("CONTAINER")))
						{
							ImageView imageTara = new ImageView(context);
							imageTara.SetImageResource(Resource.Drawable.container);
							FrameLayout.LayoutParams lp = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
							lp.Gravity = GravityFlags.Bottom | GravityFlags.Left;
							imageTara.LayoutParameters = lp;
							frame.AddView(imageTara);
						}
						
						if (cd.Status == null || !cd.Status.Equals("PROTOTYPE"))
							container.SetBackgroundColor(Android.Graphics.Color.LightGray);
					}	

					if (cd.Fixedcount != null)
					{
						TextView textFixCount = new TextView(context);
						textFixCount.Gravity = GravityFlags.Bottom | GravityFlags.Right;
						textFixCount.Text = cd.Fixedcount;
						textFixCount.TextSize = 10;
						textFixCount.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
						frame.AddView(textFixCount);
					}
					
					TextView textLabel = new TextView(context);
					textLabel.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
					textLabel.Text = cd.Label;
					textLabel.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
					container.AddView(textLabel);

					TextView textPlace = new TextView(context);
					textPlace.Gravity = GravityFlags.Top | GravityFlags.Start;
					textPlace.Text = cd.Place;
					textPlace.TextSize = 10;
					textPlace.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
					frame.AddView(textPlace);

					if (Current != null)
					{
						// The check uses the entry's key rather than cd.Id, so the control's data
						// must match the key.
						if (Current.Equals(de.Key.ToString()))
						{
							imageContainer.StartAnimation(animation);
						}
					} 
				}
				else
				{
					container.SetBackgroundColor(Android.Graphics.Color.Gray);
					ImageView imageX = (ImageView)inflater.Inflate(Resource.Layout.container_x, null);
					frame.AddView(imageX);
					TextView textX = new TextView(context);
					textX.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
					textX.Text = "    ";
					textX.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
					container.AddView(textX);
				}
				// Column is counted up before the check, and a row is full once it exceeds col -
				// 1. With col 3, cells land at 0, 1 and 2, and the fourth cell opens a new row at
				// 0.
				Column += 1;
				int rowCount = 2;
				// With MaxContainers 6 there are 2 rows, so col is 3. With 8 there are 3 rows, so
				// col is 2. A positive Columns overrides this. If col works out to 0, for example
				// with MaxContainers 1, every cell opens its own row.
				if (MaxContainers > 6)
				{
					rowCount = 3;
				}
				int col = MaxContainers / rowCount;
				if (Columns > 0)
				{
					col = Columns;
				}
				if (Column > col - 1 || row == null)
				{
					row = new TableRow(context);
					row.LayoutParameters = lp0;
					table.AddView(row);
					Column = 0;
				}
				// Column counts from 0 in each row, so inserting at that index is the same as
				// appending.
				row.AddView(container, Column);
			}
			AddView (table);
		}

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
