// Stand-in device host (the start): the screen printer and the command runner, shared by the Launcher
// and the tests. Views are walked on the UI thread; interactive ones are numbered in walk order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;

namespace Launcher
{
    public static class Screen
    {
        /// <summary>The top activity's title line, then its visible views, one a line, indented by depth.</summary>
        public static string Render()
        {
            return Device.Invoke(() =>
            {
                StringBuilder text = new StringBuilder();
                Walk(text);
                return text.ToString();
            });
        }

        /// <summary>Runs one command on the UI thread, then waits until the UI thread is idle.</summary>
        public static void Run(string commandLine)
        {
            string line = commandLine.Trim();
            if (line.Length == 0) return;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "wait":
                    Thread.Sleep(int.Parse(rest));
                    break;
                case "camera":
                    if (!Device.AnswerCamera(rest.Length == 0 ? null : Path.GetFullPath(rest)))
                        throw new InvalidOperationException("no camera request");
                    break;
                case "bt":
                    for (int i = 0; i < 100 && BluetoothAdapter.Scanner.Connected == null; i++) Thread.Sleep(20); // the app connects on its own thread
                    if (BluetoothAdapter.Scanner.Connected == null) throw new InvalidOperationException("the Bluetooth scanner is not connected");
                    BluetoothAdapter.Feed(rest);
                    Thread.Sleep(100); // the app's reader thread hands the line on to the UI thread
                    break;
                default:
                    Device.Invoke(() => Command(command, rest));
                    break;
            }
            Device.WaitIdle();
        }

        private static void Command(string command, string rest)
        {
            Activity top = Device.Top;
            if (top == null) throw new InvalidOperationException("no activity");
            string[] args = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "tap":
                    View view = Numbered(args);
                    if (view is EditText) view.RequestFocus();
                    view.PerformClick();
                    break;
                case "type":
                    EditText edit = Numbered(args) as EditText;
                    if (edit == null) throw new InvalidOperationException("view " + args[0] + " is not an edit field");
                    edit.RequestFocus();
                    edit.Type(args.Length > 1 ? args[1] : "");
                    break;
                case "select":
                    Spinner spinner = Numbered(args) as Spinner;
                    if (spinner == null) throw new InvalidOperationException("view " + args[0] + " is not a spinner");
                    int position = int.Parse(args[1]);
                    if (spinner.Adapter == null || position < 0 || position >= spinner.Adapter.Count) throw new InvalidOperationException("no item " + position);
                    spinner.SetSelection(position);
                    break;
                case "key":
                    Keycode code = rest == "Return" ? Keycode.Enter : (Keycode)Enum.Parse(typeof(Keycode), rest, true);
                    top.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, code));
                    top.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, code));
                    break;
                case "back":
                    Command("key", "Back");
                    break;
                case "menu":
                    if (!top.SelectMenuItem(rest)) throw new InvalidOperationException("no menu item " + rest);
                    break;
                case "scan":
                    TermDroid.MainActivity main = top as TermDroid.MainActivity;
                    if (main == null) throw new InvalidOperationException("scan: the top activity is not the main one");
                    main.SendBroadcast(new Intent(main.getScanBroadcastAction()).PutExtra(main.getScanBroadcastExtra(), rest));
                    break;
                default:
                    throw new InvalidOperationException("unknown command: " + command);
            }
        }

        private static View Numbered(string[] args)
        {
            if (args.Length == 0) throw new InvalidOperationException("a view number is missing");
            List<View> views = Walk(null);
            int n = int.Parse(args[0]);
            if (n < 1 || n > views.Count) throw new InvalidOperationException("no view " + n);
            return views[n - 1];
        }

        /// <summary>The numbered views in walk order; the screen's lines go to text when it is not null.</summary>
        private static List<View> Walk(StringBuilder text)
        {
            List<View> numbered = new List<View>();
            Activity top = Device.Top;
            if (top == null)
            {
                text?.AppendLine("(no activity)");
                return numbered;
            }
            string title = "== " + top.ActionBar.Title + " ==";
            if ((top.Window.Flags & WindowManagerFlags.Fullscreen) != 0) title += " (fullscreen)";
            if (!top.ActionBar.IsShowing) title += " (no action bar)";
            text?.AppendLine(title);
            if (top.Content != null) Walk(top.Content, 0, true, text, numbered);
            return numbered;
        }

        private static void Walk(View view, int depth, bool number, StringBuilder text, List<View> numbered)
        {
            string line = Describe(view);
            if (line != null)
            {
                if (number && (view is EditText || view is Button || view is Spinner))
                {
                    numbered.Add(view);
                    line = numbered.Count + ". " + (view.Enabled ? "" : "-") + line;
                }
                text?.Append(' ', depth * 2).AppendLine(line);
            }
            ListView list = view as ListView;
            if (list != null)
            {
                for (int i = 0; list.Adapter != null && i < list.Adapter.Count; i++)
                {
                    View row = list.Adapter.GetView(i, null, list);
                    if (row != null) Walk(row, depth + 1, false, text, numbered);
                }
                return;
            }
            ViewGroup group = view as ViewGroup;
            if (group == null || view is Spinner) return;
            // A group shows no line of its own; it indents its children when it holds more than one.
            foreach (View child in group.Children) Walk(child, group.Children.Count > 1 ? depth + 1 : depth, number, text, numbered);
        }

        private static string Describe(View view)
        {
            if (view is EditText) return (view.IsFocused ? "*[" : "[") + Flat(((EditText)view).Text) + "]";
            if (view is CheckBox) return (((CheckBox)view).Checked ? "[x] " : "[ ] ") + Flat(((CheckBox)view).Text);
            if (view is Button) return "(" + Flat(((Button)view).Text) + ")";
            if (view is TextView) return string.IsNullOrWhiteSpace(((TextView)view).Text) ? null : Flat(((TextView)view).Text);
            if (view is Spinner) return "<" + Selected((Spinner)view) + "> of " + (((Spinner)view).Adapter?.Count ?? 0);
            ImageView image = view as ImageView;
            if (image != null && image.Bitmap != null) return "(image " + image.Bitmap.Width + "x" + image.Bitmap.Height + ")";
            return null;
        }

        private static string Selected(Spinner spinner)
        {
            if (spinner.SelectedItemPosition < 0) return "";
            View shown = spinner.Adapter.GetView(spinner.SelectedItemPosition, null, spinner);
            while (shown is ViewGroup && ((ViewGroup)shown).Children.Count > 0) shown = ((ViewGroup)shown).Children[0];
            TextView text = shown as TextView;
            return text != null ? Flat(text.Text) : Flat(spinner.SelectedItem?.ToString());
        }

        private static string Flat(string text)
        {
            return (text ?? "").Replace("\r", "").Replace("\n", " / ");
        }
    }
}
