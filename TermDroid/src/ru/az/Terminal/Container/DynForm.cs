/*
 * Adds no members to BasePanel; all its behavior comes from the BasePanel built from the form and
 * method object passed in.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using ru.az.Terminal.Container;
using ru.az.Terminal.Transport;
using TermDroid;

namespace ru.az.Terminal.Container
{
    public class DynForm :BasePanel
    {
        public DynForm(Context context, Form form, MethodObject resObj) 
            :base(context,form,resObj)
        {
        }
    }
}
