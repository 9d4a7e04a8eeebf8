/*
 * Binds a list of ContainerData to rows inflated from the container_item layout, filling each
 * row's label, plan count and place. It marks the row whose Id equals the current container id
 * with the selected image. The inflater is fetched on the first GetView call and kept for later
 * rows.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using transport;



namespace TermDroid
{
	class ContainerAdapter : BaseAdapter
	{
		Context context;
		/// <summary>
		/// GetItem reads rows through Get and GetView reads them through the indexer, so both see
		/// the same positions.
		/// </summary>
		JavaList<ContainerData> containers;
		LayoutInflater inflater;
		/// <summary>
		/// May be null, in which case GetView leaves every row's image as it is.
		/// </summary>
		string currentContainer;

		public ContainerAdapter(Context context, JavaList<ContainerData> containers, string currentContainer)
		{
			this.containers = containers;
			this.context = context;
			this.currentContainer = currentContainer;
		}

		public override int Count
		{
			get { return containers.Size(); }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return containers.Get(position);
		}

		public override long GetItemId(int position)
		{
			// The id is just the position, so ids change whenever rows are reordered.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (inflater == null)
			{
				inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			}
			if (convertView == null)
			{
				// Passing attachToRoot false lets the parent's layout params apply without adding
				// the row to the parent here.
				convertView = inflater.Inflate(Resource.Layout.container_item, parent, false);
			}

			TextView Label = convertView.FindViewById<TextView>(Resource.Id.textLavel);
            ImageView imgPallet = convertView.FindViewById<ImageView>(Resource.Id.pallet);
            TextView PlanCount = convertView.FindViewById<TextView>(Resource.Id.textCount);
            TextView PlaceLabel = convertView.FindViewById<TextView>(Resource.Id.textLocation);

			Label.Text = containers[position].Label;
			PlanCount.Text = containers[position].Plancount;
			PlaceLabel.Text = containers[position].Place;

			// A recycled view may still show the selected image, so any other row clears it.
			if (currentContainer != null)
			{
				// The comparison goes from the stored id to the row's Id, so a row with a null Id
				// simply does not match.
				if (currentContainer.Equals(containers[position].Id))
				{
					imgPallet.SetImageResource(Resource.Drawable.selected);
				}
				else
				{
					imgPallet.SetImageDrawable(null);
				}
			}

			return convertView;
		}
	}
}
