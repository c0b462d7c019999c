// A stand-in for the Android framework: contexts, intents, resources and assets (Android.Content,
// Android.Content.Res, Android.Content.PM).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.Views;

namespace Android.Content
{
    public class Context
    {
        public const string LayoutInflaterService = "layout_inflater";

        public Resources Resources => Device.Current.Resources;

        public AssetManager Assets => Device.Current.Assets;

        public Context ApplicationContext => Android.App.Application.Context;

        /// <summary>
        /// Every name except the layout inflater gives null in this stub; Android returns a system
        /// service for each of its documented names.
        /// </summary>
        public object GetSystemService(string name)
        {
            return name == LayoutInflaterService ? new LayoutInflater(this) : null;
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly string Action;
        private readonly Android.Net.Uri Data;
        private readonly List<KeyValuePair<string, string>> Extras = new List<KeyValuePair<string, string>>();
        private Intent Target;

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser, null).PutExtra(ExtraTitle, title);
            chooser.Target = target;
            return chooser;
        }

        public override string ToString()
        {
            return "action=" + Action + (Data != null ? " data=" + Data : "")
                + string.Concat(Extras.Select(extra => " " + extra.Key + "=\"" + extra.Value + "\""))
                + (Target != null ? " for { " + Target + " }" : "");
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal int Which { get; }

        internal DialogClickEventArgs(int which)
        {
            Which = which;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        SensorLandscape
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The strings of Resources/values/*.xml beside the app, by the constants of its Resource class.
    /// </summary>
    public class Resources
    {
        private readonly Dictionary<string, string> Strings;

        internal Resources(string directory)
        {
            Strings = Directory.GetFiles(Path.Combine(directory, "values"), "*.xml")
                .SelectMany(file => System.Xml.Linq.XDocument.Load(file).Root.Elements("string"))
                .ToDictionary(e => (string)e.Attribute("name"), e => e.Value.Replace("\\'", "'").Replace("\\\"", "\""));
        }

        /// <summary>
        /// An unknown id throws KeyNotFoundException or ArgumentNullException here; Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public string GetString(int id)
        {
            return Strings[Device.Current.ResourceName("String", id)];
        }
    }

    /// <summary>
    /// The files under Assets/ beside the app.
    /// </summary>
    public class AssetManager
    {
        private readonly string Directory;

        internal AssetManager(string directory)
        {
            Directory = directory;
        }

        public Stream Open(string fileName)
        {
            return new AssetStream(Path.Combine(Directory, fileName), fileName);
        }

        internal class AssetStream : FileStream
        {
            internal string AssetPath { get; }

            internal AssetStream(string path, string assetPath) : base(path, FileMode.Open, FileAccess.Read)
            {
                AssetPath = assetPath;
            }
        }
    }
}
