// Stand-in for Android.Widget: layouts, text fields that take input through InputFilters and TextWatchers
// as a keyboard's would, buttons, check boxes, images, spinners, lists, adapters and toasts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
        public void SetVerticalGravity(GravityFlags gravity) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            /// <summary>
            /// The weight is dropped here, while Android's LinearLayout.LayoutParams keeps it to
            /// share out spare space. The TableLayout and TableRow overloads below drop it the same
            /// way.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
        public bool StretchAllColumns { get; set; }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class TextView : View
    {
        private string text = "";
        private IInputFilter[] filters = new IInputFilter[0];
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();

        public TextView(Context context) : base(context) { }

        public enum BufferType
        {
            Normal = 0,
        }

        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; }
        public IMovementMethod MovementMethod { get; set; }

        /// <summary>Set as Android's setText: through the filters (into empty text) and the watchers.</summary>
        public string Text
        {
            get { return text; }
            set { Edit(0, text.Length, value ?? "", true); }
        }

        public void SetText(string value, BufferType type) { Text = value; }
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
        /// <summary>
        /// These setters keep nothing in this stub. Android applies the colour, typeface, line
        /// count, single-line and scrolling settings to the view.
        /// </summary>
        public void SetTextColor(Color color) { }
        public void SetTypeface(Typeface typeface, TypefaceStyle style) { }
        public void SetLines(int lines) { }
        public void SetSingleLine(bool singleLine) { }
        public void SetHorizontallyScrolling(bool whether) { }
        public void SetFilters(IInputFilter[] filters) { this.filters = filters; }
        public void AddTextChangedListener(ITextWatcher watcher) { watchers.Add(watcher); }
        public void RemoveTextChangedListener(ITextWatcher watcher) { watchers.Remove(watcher); }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
        }

        /// <summary>A keyboard's input: the whole text is replaced by nothing, then each character is typed at the end.</summary>
        internal void Type(string input)
        {
            Edit(0, text.Length, "", false);
            foreach (char c in input) Edit(text.Length, text.Length, c.ToString(), false);
        }

        internal void Edit(int start, int end, string insert, bool setText)
        {
            foreach (IInputFilter filter in filters)
            {
                ICharSequence result = setText
                    ? filter.FilterFormatted(new Java.Lang.String(insert), 0, insert.Length, new Editable(""), 0, 0)
                    : filter.FilterFormatted(new Java.Lang.String(insert), 0, insert.Length, new Editable(text), start, end);
                if (result != null) insert = result.ToString();
            }
            ICharSequence before = new Java.Lang.String(text);
            foreach (ITextWatcher watcher in watchers.ToList()) watcher.BeforeTextChanged(before, start, end - start, insert.Length);
            text = text.Substring(0, start) + insert + text.Substring(end);
            ICharSequence after = new Java.Lang.String(text);
            OnTextChanged(after, start, end - start, insert.Length);
            foreach (ITextWatcher watcher in watchers.ToList()) watcher.OnTextChanged(after, start, end - start, insert.Length);
            foreach (ITextWatcher watcher in watchers.ToList()) watcher.AfterTextChanged(new Editable(text, this));
        }

        private class Editable : Java.Lang.Object, IEditable
        {
            private readonly string value;
            private readonly TextView owner;
            public Editable(string value, TextView owner = null) { this.value = value; this.owner = owner; }
            public int Length() { return value.Length; }
            public void Replace(int start, int end, string text) { owner.Edit(start, end, text, false); }
            public override string ToString() { return value; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; FocusableInTouchMode = true; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Background = new Drawable(); Focusable = true; }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context) : base(context) { }
        public bool Checked { get; set; }

        internal override bool PerformClick()
        {
            if (Enabled) Checked = !Checked;
            return base.PerformClick();
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        internal Bitmap Bitmap { get; private set; }
        /// <summary>
        /// SetImageResource and SetImageDrawable leave Bitmap as it was here, while on Android they
        /// replace the image shown.
        /// </summary>
        public void SetImageResource(int resId) { }
        public void SetImageDrawable(Drawable drawable) { }
        public void SetImageBitmap(Bitmap bitmap) { Bitmap = bitmap; }
    }

    public interface IAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        Java.Lang.Object GetItem(int position);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }
    }

    /// <summary>Rows are the layout resource's TextView showing each item's text.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly Context context;
        private readonly int resource;
        private readonly IList items;

        public ArrayAdapter(Context context, int resource, IList items)
        {
            this.context = context;
            this.resource = resource;
            this.items = items;
        }

        public override int Count { get { return items.Count; } }
        public override long GetItemId(int position) { return position; }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = items[position];
            return item as Java.Lang.Object ?? new Java.Lang.String(item == null ? null : item.ToString());
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView view = (TextView)(convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false));
            view.Text = items[position] == null ? "" : items[position].ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : Java.Lang.Object, IListAdapter
    {
        private readonly IList<T> items;

        public ArrayAdapter(Context context, int resource, IList<T> items) { this.items = items; }

        public int Count { get { return items.Count; } }
        public T GetItem(int position) { return items[position]; }
        /// <summary>
        /// GetView gives null in this stub, where Android's ArrayAdapter inflates the resource and
        /// shows the item's text. The context and resource arguments are not kept.
        /// </summary>
        public virtual View GetView(int position, View convertView, ViewGroup parent) { return null; }
    }

    public class Spinner : ViewGroup
    {
        private ISpinnerAdapter adapter;

        public Spinner(Context context) : base(context) { Focusable = true; SelectedItemPosition = -1; }

        public ISpinnerAdapter Adapter
        {
            get { return adapter; }
            set { adapter = value; SelectedItemPosition = value != null && value.Count > 0 ? 0 : -1; }
        }

        public int SelectedItemPosition { get; private set; }
        public Java.Lang.Object SelectedItem { get { return SelectedItemPosition < 0 ? null : adapter.GetItem(SelectedItemPosition); } }
        public void SetSelection(int position) { SelectedItemPosition = position; }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context) { DividerHeight = 1; }
        public IListAdapter Adapter { get; set; }
        public int DividerHeight { get; set; }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        private string text;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { text = text };
        }

        /// <summary>
        /// Show only prints the text through Device.Print here. Android shows the toast on screen
        /// for the given length, which MakeText does not keep.
        /// </summary>
        public void Show()
        {
            Device.Print("toast: " + text);
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassPhone = 3,
        TextVariationPassword = 0x80,
        NumberFlagDecimal = 0x2000,
    }

    public enum SpanTypes
    {
    }

    public interface ISpanned : ICharSequence
    {
    }

    public interface IEditable : ISpanned
    {
        int Length();
        void Replace(int start, int end, string text);
    }

    public interface INoCopySpan
    {
    }

    public interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }
}
