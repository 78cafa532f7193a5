// Stand-in for the Java.* bindings of Mono.Android (Java.Lang.Object, Runnable, Integer, Java.IO.File),
// for Android.Resource (the platform's own resource ids) and for namespaces the app imports without
// using anything from them.
using System;

namespace Java.Lang
{
    /// <summary>Base of the bound Java classes; here a plain object with Dispose.</summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action action;

        public Runnable(Action handler)
        {
            action = handler;
        }

        public void Run()
        {
            action();
        }
    }

    public static class Integer
    {
        /// <summary>Unsigned lower-case hex without leading zeros, as java.lang.Integer.toHexString.</summary>
        public static string ToHexString(int i)
        {
            return ((uint)i).ToString("x");
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public override string ToString()
        {
            return Path;
        }
    }
}

namespace Android.Util
{
    /// <summary>What Android throws when a view is touched off the UI thread.</summary>
    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }

    /// <summary>The attributes of a view's layout element, passed to a custom view's constructor.</summary>
    public interface IAttributeSet
    {
    }
}

// Imported by app files that use nothing from them; each namespace only has to exist.
namespace Android.Runtime { internal static class Placeholder { } }
namespace Android.Webkit { internal static class Placeholder { } }
namespace Android.Preferences { internal static class Placeholder { } }

namespace Android
{
    /// <summary>The platform's own resources (android.R).</summary>
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
