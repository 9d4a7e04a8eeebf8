/*
 * Forms the common base for form controls: a padded LinearLayout that wraps one platform view
 * together with the ControlData describing it. Subclasses supply the view, its value and focus
 * handling, and take scanned codes by overriding the protected setBarCode(string). The public
 * setBarCode(BarCodeData) first decides whether a scan applies and strips any prefix. setFontStyle
 * applies the ControlData's font size, color, style and background to the wrapped view. The key
 * handler lets Enter on a control run the top panel's "Return" action.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ru.az.BarCode;
using ru.az.Terminal.Transport;
using System;
using TermDroid;
namespace ru.az.Terminal.Container
{



    public abstract class BaseControl : LinearLayout
    {
        Context context;
        ControlData cntData = null;

        public BaseControl(Context _context, ControlData data) : base(_context)
        {
            context = _context;
            cntData = data;
            // Padding is 3 dip left and right and 1 dip top and bottom, converted to pixels for
            // the screen density.
            this.SetPadding((int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 3, base.Context.Resources.DisplayMetrics),
                 (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, base.Context.Resources.DisplayMetrics),
                 (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 3, base.Context.Resources.DisplayMetrics),
                 (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, base.Context.Resources.DisplayMetrics)
                 );
           
        }


        public Context getContext()
        {
            return context;
        }

        public string getCode()
        {
            return cntData.getCode();
        }

        public ControlData getControlData()
        {
            return cntData;
        }

        public abstract View getControl();

        public abstract string getValue();

        public abstract bool setFocus();

        public virtual void onShow()
        {
        }


        public bool setBarCode(BarCodeData data)
        {
            // A read-only control refuses scans unless its data marks barcode input as an
            // exception.
            if (cntData.isReadOnly() && !cntData.isExceptBarcode())
                return false;
            // Only the count of bar types is checked. A control with any bar type accepts a read
            // of any type, and one with none refuses all reads.
            if (cntData.getBarTypes().Count > 0)
            {
                string barCode = null;

                var prefixes = cntData.getBarPrefixes();
                // Prefixes are tried in list order and the first match is stripped, so with
                // prefixes {"A","AB"} the code "ABC" becomes "BC". If no prefix matches, barCode
                // stays null and the scan is refused.
                if (prefixes.Count > 0)
                {
                    string currentCode = data.Code;
                    foreach (string prefix in prefixes)
                    {
                        if (currentCode.StartsWith(prefix))
                        {
                            barCode = currentCode.Substring(prefix.Length);
                            break;
                        }
                    }
                }
                else
                {
                    barCode = data.Code;
                }
                if (barCode != null)
                {
                    // ASCII 29, the group separator, is replaced by the literal text "<GS>", so
                    // the value carries it as visible characters.
                    barCode = barCode.Replace(((Char)29).ToString(), "<GS>");
                }
                // The literal "READ_FAIL" counts as a failed read and is refused.
                if (barCode != null && !"READ_FAIL".Equals(barCode))
                {
                    setBarCode(barCode);
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Subclasses override this to take the accepted code, and the base does nothing with it.
        /// </summary>
        protected virtual void setBarCode(string code)
        { }

        protected void addControl(View control)
        {
        }



        /// <summary>
        /// Its signature fits a View key event handler, and it forwards the event unchanged.
        /// </summary>
        public void controlKeyDown(object sender, View.KeyEventArgs e)
        {
            OnEnterKeyDown(e);
        }

        /// <summary>
        /// Enter or NumpadEnter runs the top panel's "Return" action on release. The key press is
        /// also marked handled, so the view does not act on it separately.
        /// </summary>
        void OnEnterKeyDown(View.KeyEventArgs e)
        {
            // Other keys stay unhandled, so the view processes them normally.
            e.Handled = false;
            if (e.Event.Action == KeyEventActions.Up && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter))
            {
                // The control's context must be a MainActivity, and the action goes to whichever
                // panel is on top of its stack.
                var activity = (MainActivity)context;
                var panel = (BasePanel)activity.panels.Peek();
                if (panel != null)
                {
                    e.Handled = true;
                    panel.execByKey("Return");
                }
                    
            }
            if (e.Event.Action == KeyEventActions.Down && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter))
            {
                e.Handled = true;
            }
        }

        protected virtual void setFontStyle()
        {
            View view = getControl();

            if (view == null)
                return;
            // Button is tested first because Button derives from TextView. In the reverse order,
            // buttons would take the TextView branch.
            if (view is Button)
            {
                if (cntData.getFontSize() > 0)
                    ((Button)view).TextSize = cntData.getFontSize();
                if (!String.IsNullOrEmpty(cntData.getFontColor()))
                {
                    try
                    {
                        ((Button)view).SetTextColor(Color.ParseColor(cntData.getFontColor()));
                    }
                    catch (Exception)
                    {
                    }

                }
                if (cntData.getFontStyle() > 0)
                    ((Button)view).SetTypeface(null, (TypefaceStyle)cntData.getFontStyle());

                // A button's background is tinted by multiplying its existing drawable with the
                // color, and it defaults to a light gray tint. A TextView below has its background
                // replaced outright.
                if (!String.IsNullOrEmpty(cntData.getBackGroundColor()))
                {
                    try
                    {
                        ((Button)view).Background.SetColorFilter(Color.ParseColor(cntData.getBackGroundColor()), PorterDuff.Mode.Multiply);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    ((Button)view).Background.SetColorFilter(Color.ParseColor("lightgray"), PorterDuff.Mode.Multiply);
                   
                }
            }
            else if (view is TextView)
            {
                // A non-positive size or style and an empty color keep the layout's values, and
                // unparsable colors are ignored.
                if (cntData.getFontSize() > 0)
                    ((TextView)view).TextSize = cntData.getFontSize();
                if (!String.IsNullOrEmpty(cntData.getFontColor()))
                {
                    try
                    {
                        ((TextView)view).SetTextColor(Color.ParseColor(cntData.getFontColor()));
                    }
                    catch (Exception)
                    {
                    }

                }
                if (cntData.getFontStyle() > 0)
                    ((TextView)view).SetTypeface(null, (TypefaceStyle)cntData.getFontStyle());

                if (!String.IsNullOrEmpty(cntData.getBackGroundColor()))
                {
                    try
                    {
                        ((TextView)view).SetBackgroundColor(Color.ParseColor(cntData.getBackGroundColor()));
                    }
                    catch (Exception) {

                    }


                }
            }
        }
    }
}
