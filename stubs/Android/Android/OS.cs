// Stand-in for Android.OS: one main Looper thread that runs Handler messages and posted work in order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        private static Looper main;
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private int pending;

        private Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        internal static Looper MainLooper
        {
            get
            {
                lock (typeof(Looper))
                {
                    if (main == null) main = new Looper();
                    return main;
                }
            }
        }

        internal bool IsCurrent { get { return Thread.CurrentThread == thread; } }

        internal int Pending { get { return pending; } }

        internal void Post(Action action)
        {
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        private void Loop()
        {
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Android.Host.Device.Print("crash: " + e.GetBaseException().Message);
                }
                Interlocked.Decrement(ref pending);
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public virtual void HandleMessage(Message msg)
        {
        }

        public Message ObtainMessage(int what, Java.Lang.Object obj)
        {
            return new Message { What = what, Obj = obj, Target = this };
        }

        public Message ObtainMessage(int what)
        {
            return new Message { What = what, Target = this };
        }

        public bool SendMessage(Message msg)
        {
            msg.Target = this;
            Looper.MainLooper.Post(() => HandleMessage(msg));
            return true;
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        private Bundle data;
        public int What { get; set; }
        public Java.Lang.Object Obj { get; set; }
        internal Handler Target { get; set; }
        public Bundle Data { get { return data ?? (data = new Bundle()); } }
        public void SendToTarget() { Target.SendMessage(this); }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        public void PutString(string key, string value) { strings[key] = value; }
        public string GetString(string key) { string value; return strings.TryGetValue(key, out value) ? value : null; }
    }

    public enum BuildVersionCodes
    {
        IceCreamSandwich = 14,
        P = 28,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.P; } }
        }
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
    }
}
