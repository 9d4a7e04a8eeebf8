/*
 * Builds a main menu: each of the form's actions becomes a button whose value is its action code,
 * and a logoff action on F10 is added.
 */
using Android.Content;
using Android.Views;
using ru.az.Terminal.Transport;
using TermDroid;

namespace ru.az.Terminal.Container
{
    public class MainMenuForm : TermDroid.BasePanel
    {
        /// <summary>
        /// Empty, so actions routed through this override add nothing; the logoff action is added
        /// with base.addAction instead.
        /// </summary>
        protected override void addAction(ActionData data)
        {

        }
        public MainMenuForm(Context context, Form form, MethodObject resObj)
        : base(context, form, resObj)
        {
            var actions = form.getActions();
            for (int i = 0; i < actions.Length; i++)
                addControl(new ControlData("", "", "button", actions[i].getLabel(), actions[i].getActionCode()));
            ActionData closeAction = new ActionData(null, "logoff", "F10", "Выход");
            registerAction(closeAction);
            base.addAction(closeAction);



        }



    }
}
