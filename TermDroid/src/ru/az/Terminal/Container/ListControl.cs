/*
 * Drop-down selection with a label: the data's list pairs become parallel lists of display texts
 * and keys, the spinner shows the texts, and both preset data and a scanned bar code select by
 * key. getValue returns the key at the selected position.
 */
using System;
using Android.Widget;
using TermDroid;
using Android.Views;
using ru.az.Controls;
using Android.Content;
using ru.az.Terminal.Transport;

namespace ru.az.Terminal.Container
{

    public class ListControl : LabeledControl
    {

        /// <summary>
        /// Display texts and keys share indexes, so a spinner position maps straight to its key.
        /// </summary>
        private System.Collections.Generic.List<String> itemList;
        private System.Collections.Generic.List<String> itemIdList;
        private Spinner list;
        /// <summary>
        /// Key to preselect, kept from the control data; null leaves the spinner's default
        /// selection.
        /// </summary>
        private String data = null;
        public ListControl(Context context, ControlData data)
        : base(context, data)
        {
            LayoutInflater inflater = LayoutInflater.From(context);
            list = (Spinner)inflater.Inflate(Resource.Layout.SpinnerList, null);
            list.Enabled = !data.isReadOnly();
            this.data = data.getData();
            itemList = new System.Collections.Generic.List<String>();
            itemIdList = new System.Collections.Generic.List<String>();

            foreach (System.Collections.DictionaryEntry item in data.getList())
            {

                itemList.Add(item.Value.ToString());
                itemIdList.Add(item.Key.ToString());
            }

            // An empty list leaves the spinner without an adapter, so nothing is selected and
            // getValue returns "0".
            if (data.getList().Count > 0)
            {
                TermDroid.SpinnerAdapter adapter = new TermDroid.SpinnerAdapter(context, Resource.Layout.simple_spinner_dropdown, itemList, data);
                list.Adapter = adapter;
            }


            if (this.data != null)
            {

                // The first matching key wins: for pairs ("10", "Apple") and ("20", "Pear") with
                // data "20", position 1 is selected and getValue later returns "20". A key not in
                // the list leaves the default selection.
                for (int i = 0; i < itemIdList.Count; i++)
                {
                    if (this.data.Equals(itemIdList[i]))
                    {
                        list.SetSelection(i);
                        break;
                    }
                }

            }
            list.KeyPress += controlKeyDown;

            list.LayoutParameters = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 9);

            list.FocusableInTouchMode = true;
            this.AddView(list, 1);

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

        }

        public override View getControl()
        {
            return list;
        }


        /// <summary>
        /// A position of -1 or no selected item yields "0" rather than null.
        /// </summary>
        public override String getValue()
        {

            if (list.SelectedItemPosition >= 0 && list.SelectedItem != null)
            {
                return itemIdList[list.SelectedItemPosition];
            }
            else
                return "0";
        }

        public override bool setFocus()
        {
            if (list.Enabled)
            {

                list.RequestFocus();
                return true;
            }
            else
                return false;
        }

        protected override void setBarCode(string code)
        {

            // A code that matches no key leaves the current selection unchanged.
            if (code != null)
            {

                for (int i = 0; i < itemIdList.Count; i++)
                {
                    if (code.Equals(itemIdList[i]))
                    {
                        list.SetSelection(i);
                        break;
                    }
                }
            }
        }



    }
}
