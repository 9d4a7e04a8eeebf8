/*
 * An EventArgs that wraps one ButtonControl, set in the constructor and read back through the
 * read-only BtnControl property.
 */
using System;
using ru.az.Terminal.Container;

namespace ru.az.Controls
{
    public class ButtonControlEventArgs : EventArgs
    {
        ButtonControl curBtnControl;

        public ButtonControlEventArgs(ButtonControl curBtnControl)
        {
            this.curBtnControl = curBtnControl;
        }

        public ButtonControl BtnControl
        {
            get { return curBtnControl; }
        } 
    }   
}
