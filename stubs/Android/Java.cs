// A stand-in for the Android framework: the Java.Lang, Android.Runtime, Android.Util and Android.Net
// types the app calls.
using System;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Runnable : IRunnable
    {
        private readonly Action Action;

        public Runnable(Action action)
        {
            Action = action;
        }

        public void Run()
        {
            Action();
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string Text;

        private Uri(string text)
        {
            Text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            // The parts are joined as given in this stub, while Android encodes the
            // scheme-specific part and the fragment.
            return new Uri(scheme + ":" + ssp + (fragment != null ? "#" + fragment : ""));
        }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Attribute
        {
            public const int StateEnabled = 16842910;
            public const int StatePressed = 16842919;
        }
    }
}
