/*
 * Menu form in which each non-system action becomes a button named and valued by its action code
 * and captioned key, dash, label, such as "F1-Stock". System actions go to base.addAction,
 * bypassing the empty override here, which drops any action passed through it.
 */
using Android.Content;
using Android.Views;
using ru.az.Terminal.Transport;
using TermDroid;

namespace ru.az.Terminal.Container
{
    public class MenuForm : TermDroid.BasePanel
    {
        protected override void addAction(ActionData data)
        {
        }
        public MenuForm(Context context, Form form, MethodObject resObj) : base(context, form, resObj)
        {
            ActionData[] actions = form.getActions();
            for (int i = 0; i < actions.Length; i++)
            {
                if (!actions[i].isSystem())
                    addControl(new ControlData(actions[i].getActionCode(), "", "button", actions[i].getKey()+"-"+actions[i].getLabel(), actions[i].getActionCode(),actions[i].getFontSize(),actions[i].getFontColor(),actions[i].getFontStyle(),actions[i].getBackGroundColor()));
                else
                    base.addAction(actions[i]);
            }

        }



    }
}
