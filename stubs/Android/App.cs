// A stand-in for the Android framework: activities, the application and dialogs (Android.App).
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        internal ViewGroup Root { get; } = new FrameLayout(null, null);
        internal bool Resumed { get; private set; }
        internal bool LaidOut { get; set; }

        protected virtual void OnCreate(Bundle bundle)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        internal void Create()
        {
            OnCreate(null);
        }

        /// <summary>
        /// Only OnCreate, OnResume and OnPause run in this stub. Android also calls OnStart before
        /// OnResume, and OnStop and OnDestroy later; this stub neither defines nor calls those.
        /// </summary>
        internal void Resume()
        {
            Resumed = true;
            OnResume();
            Device.Current.RequestLayout();
        }

        internal void Pause()
        {
            Resumed = false;
            OnPause();
        }

        public void SetContentView(int layoutResID)
        {
            Root.RemoveAllViews();
            new LayoutInflater(this).Inflate(layoutResID, Root, true);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Root.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return Root.FindViewById<View>(id);
        }

        public void StartActivity(Type type)
        {
            Device.Current.StartActivity(type);
        }

        /// <summary>
        /// No other app is there to open the intent, so it is printed.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Device.Current.Print("intent: " + intent);
        }

        public void Finish()
        {
            Device.Current.Finish(this);
        }

        /// <summary>
        /// An open dialog leaves this true here, whereas on Android a shown dialog takes window
        /// focus from the activity.
        /// </summary>
        public bool HasWindowFocus => Resumed && LaidOut && Device.Current.Top == this;

        public IWindowManager WindowManager => new WindowManagerImpl();

        private class WindowManagerImpl : IWindowManager
        {
            public Display DefaultDisplay => new Display();
        }
    }

    public class AlertDialog
    {
        internal string Title, Message, Negative, Positive;
        internal EventHandler<DialogClickEventArgs> NegativeHandler, PositiveHandler;

        public class Builder
        {
            private readonly Context Context;
            private readonly AlertDialog Dialog = new AlertDialog();

            public Builder(Context context)
            {
                Context = context;
            }

            public Builder SetTitle(int titleId)
            {
                Dialog.Title = Context.Resources.GetString(titleId);
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                Dialog.Message = Context.Resources.GetString(messageId);
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                Dialog.Negative = Context.Resources.GetString(textId);
                Dialog.NegativeHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                Dialog.Positive = Context.Resources.GetString(textId);
                Dialog.PositiveHandler = handler;
                return this;
            }

            public AlertDialog Show()
            {
                Device.Current.ShowDialog(Dialog);
                return Dialog;
            }
        }
    }
}
