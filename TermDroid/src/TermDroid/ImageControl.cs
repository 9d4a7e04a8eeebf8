/*
 * Shows a picture whose value is Base64 text. Setting Value stores the text, decodes it to bytes
 * and then to a bitmap in the ImageView that is the control's only child, and getValue returns the
 * stored text.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;

namespace TermDroid
{
	/// <summary>
	/// Shows an image kept as Base64 text; that text is its value.
	/// </summary>
	public class ImageControl : BaseControl
	{
		private ImageView image;
		private string value;

		public ImageControl(Context context, ControlData data) : base(context, data)
		{
			image = new ImageView(context);
			AddView(image);
			Value = data.getData();
		}

		public string Value
		{
			get { return value; }
			set
			{
				this.value = value;
				// Null or empty text clears the image without decoding. Text that is not Base64
				// makes FromBase64String throw after the text is already stored. Bytes that are
				// not an image decode to a null bitmap, which also clears it.
				byte[] bytes = String.IsNullOrEmpty(value) ? null : Convert.FromBase64String(value);
				image.SetImageBitmap(bytes == null ? null : BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));
			}
		}

		public override View getControl()
		{
			return image;
		}

		public override string getValue()
		{
			return value;
		}

		public override bool setFocus()
		{
			return false;
		}
	}
}
