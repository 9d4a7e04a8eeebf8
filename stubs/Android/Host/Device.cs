// Stand-in host: the device's side of the Android stand-in (data folder, printed lines, the UI thread,
// the activity stack, the camera app). The Launcher and the tests drive the app through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Host
{
    public static class Device
    {
        private static Assembly app;
        private static string dataDir = Path.GetFullPath("appdata");
        internal static readonly List<Activity> Activities = new List<Activity>();

        /// <summary>Every line printed by toasts, dialogs, sounds and broadcasts, in order.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static Action<string> Output;
        public static bool HasCamera = true;
        internal static PendingRequest Pending;

        public static string DataDir
        {
            get { return dataDir; }
            set { dataDir = Path.GetFullPath(value); }
        }

        public static void Print(string line)
        {
            lock (Lines) Lines.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>The app assembly: the one that carries the ResourceDesigner attribute.</summary>
        public static Assembly App
        {
            get
            {
                if (app == null)
                    app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.IsDefined(typeof(Android.Runtime.ResourceDesignerAttribute)));
                return app;
            }
            set { app = value; }
        }

        public static string AppDir { get { return Path.GetDirectoryName(App.Location); } }

        public static Activity Top
        {
            get { lock (Activities) return Activities.Count == 0 ? null : Activities[Activities.Count - 1]; }
        }

        /// <summary>Runs work on the UI thread and waits for it; exceptions reach the caller.</summary>
        public static T Invoke<T>(Func<T> work)
        {
            Looper looper = Looper.MainLooper;
            if (looper.IsCurrent) return work();
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                looper.Post(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new TargetInvocationException(error.GetBaseException().Message, error);
            return result;
        }

        public static void Invoke(Action work)
        {
            Invoke<object>(() => { work(); return null; });
        }

        /// <summary>Waits until the UI thread has nothing left to run.</summary>
        public static void WaitIdle()
        {
            while (Looper.MainLooper.Pending > 0) Thread.Sleep(5);
        }

        /// <summary>Starts the activity marked MainLauncher in the app.</summary>
        public static Activity Launch()
        {
            Type main = App.GetTypes().First(t => t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
            Invoke(() => Start(main));
            return Top;
        }

        internal static void Start(Type type)
        {
            Activity previous = Top;
            Activity activity = (Activity)Activator.CreateInstance(type);
            activity.ActionBar.Title = type.GetCustomAttribute<ActivityAttribute>().Label;
            lock (Activities) Activities.Add(activity);
            if (previous != null) previous.Pause();
            activity.Create();
            if (Top == activity) activity.Resume();
            if (previous != null) previous.Stop();
        }

        internal static void Finish(Activity activity)
        {
            bool wasTop = Top == activity;
            activity.Pause();
            lock (Activities) Activities.Remove(activity);
            activity.Stop();
            foreach (Fragment fragment in activity.FragmentManager.Added) fragment.OnDestroy();
            if (wasTop && Top != null) Top.Resume();
        }

        /// <summary>Answers the pending IMAGE_CAPTURE request: a file to copy as the photo, or null to cancel.</summary>
        public static bool AnswerCamera(string file)
        {
            PendingRequest request = Pending;
            if (request == null || request.Intent.Action != "android.media.action.IMAGE_CAPTURE") return false;
            Pending = null;
            Android.Net.Uri output = request.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
            if (file != null && output != null) File.Copy(file, output.FilePath, true);
            Invoke(() => request.Deliver(request.RequestCode, file != null ? Result.Ok : Result.Canceled, null));
            return true;
        }

        internal class PendingRequest
        {
            public Intent Intent;
            public int RequestCode;
            public Action<int, Result, Intent> Deliver;
        }
    }
}
