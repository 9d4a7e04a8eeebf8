/*
 * Holds the child views of one list row and the Style last applied to it. ListViewAdapter stores
 * it in the row view's Tag, which takes a Java.Lang.Object.
 */
using Java.Lang;
using Android.Widget;

namespace TermDroid
{
	public class ListViewHolder : Java.Lang.Object
	{
		public TextView topText
		{
			get;
			set;
		}
        public TextView topTextStatus
        {
            get;
            set;
        }
        public TextView bottomText
		{
			get;
			set;
		}
		public LinearLayout topLayout
		{
			get;
			set;
		}
		public LinearLayout bottomLayout
		{
			get;
			set;
		}
        public string style
        {
            get;
            set;
        }

	}
}
