// Stand-in for the Java types that Xamarin binds (Java.Lang, Java.IO, Java.Util): plain .NET classes.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence
    {
    }

    public class String : Object, ICharSequence
    {
        private readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() { return value; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; private set; }

        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            System.IO.Directory.CreateDirectory(directory.Path);
            // A null suffix adds nothing, where Java uses ".tmp"; a missing folder is created,
            // where Java throws.
            string path = System.IO.Path.Combine(directory.Path, prefix + new Random().Next(100000000) + suffix);
            System.IO.File.WriteAllBytes(path, new byte[0]);
            return new File(path);
        }
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        private readonly Guid value;
        private UUID(Guid value) { this.value = value; }
        public static UUID FromString(string text) { return new UUID(Guid.Parse(text)); }
        public override string ToString() { return value.ToString(); }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; private set; }
        public bool IsApplication { get; set; }
    }

    public class JavaList<T> : Java.Lang.Object
    {
        private readonly List<T> items = new List<T>();
        public int Size() { return items.Count; }
        public T Get(int index) { return items[index]; }
        public T this[int index] { get { return items[index]; } }
    }
}
