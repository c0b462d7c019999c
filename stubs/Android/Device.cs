// A stand-in for the phone: it starts the app's launcher activity, keeps its back stack, lays out
// its screens and takes the user's commands, one a line. Not a part of Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android
{
    /// <summary>
    /// Commands: tap ID, back, type ID TEXT, swipe ID DISTANCE, dialog positive|negative, wait MS, show.
    /// After each command it waits until the main thread has been idle for a while, so a script
    /// sees what the command did.
    /// </summary>
    public sealed class Device
    {
        private const int QuietMillis = 300;
        private static readonly TimeSpan BusyLimit = TimeSpan.FromSeconds(60);

        public static Device Current { get; private set; }

        internal Assembly App { get; }
        internal string ResourcesDirectory { get; }
        internal Resources Resources { get; }
        internal AssetManager Assets { get; }

        private readonly TextWriter Output;
        private readonly StringBuilder Printed = new StringBuilder();
        private readonly Type ResourceClass;
        private readonly List<Activity> Stack = new List<Activity>();
        private AlertDialog Dialog;
        private bool LayoutPending;

        public bool Ended { get; private set; }

        internal Activity Top => Stack.LastOrDefault();

        public Device(Assembly app, TextWriter output)
        {
            App = app;
            Output = output;
            var directory = Path.GetDirectoryName(app.Location);
            ResourcesDirectory = Path.Combine(directory, "Resources");
            ResourceClass = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            Resources = new Resources(ResourcesDirectory);
            Assets = new AssetManager(Path.Combine(directory, "Assets"));
            // The phone's documents folder, where the app keeps its files.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
        }

        /// <summary>
        /// Starts the app's launcher activity and reads commands until the input or the app ends.
        /// </summary>
        public void Run(TextReader input)
        {
            Start();
            string line;
            while (!Ended && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
            End(null);
        }

        public void Start()
        {
            Current = this;
            Application.Context = new Android.Content.Context();
            Looper.Main = new Looper(exception => End("crash: " + exception));
            var launcher = App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            OnMain(() => StartActivity(launcher));
            WaitIdle();
        }

        /// <summary>
        /// Carries out one command and returns what was printed meanwhile.
        /// </summary>
        public string Execute(string command)
        {
            lock (Printed) Printed.Clear();
            var words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || Ended)
            {
                return "";
            }
            Print("> " + command.Trim());
            try
            {
                switch (words[0])
                {
                    case "tap":
                        OnMain(() => Find<View>(words[1])?.Tap());
                        break;
                    case "back":
                        // With a dialog shown, back goes straight to the activity, and the dialog
                        // stays open for a later dialog command; on Android, back first cancels a
                        // cancelable dialog.
                        OnMain(() => Top.OnBackPressed());
                        break;
                    case "type":
                        OnMain(() => { var field = Find<EditText>(words[1]); if (field != null) field.Text = words.Length > 2 ? words[2] : ""; });
                        break;
                    case "swipe":
                        OnMain(() => Swipe(Find<View>(words[1]), int.Parse(words[2])));
                        break;
                    case "dialog":
                        OnMain(() => PressDialogButton(words[1]));
                        break;
                    case "wait":
                        Thread.Sleep(int.Parse(words[1]));
                        break;
                    case "show":
                        OnMain(Show);
                        break;
                    default:
                        Print("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception exception) when (!(exception is ThreadInterruptedException))
            {
                Print("error: " + exception.Message);
            }
            WaitIdle();
            lock (Printed) return Printed.ToString();
        }

        internal void Print(string text)
        {
            lock (Printed)
            {
                Printed.AppendLine(text);
                Output.WriteLine(text);
                Output.Flush();
            }
        }

        /// <summary>
        /// Ends the device and the app, printing the reason.
        /// </summary>
        public void End(string reason)
        {
            if (Ended) return;
            Ended = true;
            if (reason != null) Print(reason);
            Looper.Main.Stop();
        }

        private void OnMain(Action action)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.Main.Post(() => { try { action(); } catch (Exception e) { failure = e; } finally { done.Set(); } }, 0, null);
                while (!done.Wait(50))
                {
                    if (Ended) return;
                }
            }
            if (failure != null) throw failure;
        }

        private void WaitIdle()
        {
            var started = DateTime.UtcNow;
            while (!Ended && !Looper.Main.IsIdle(QuietMillis))
            {
                if (DateTime.UtcNow - started > BusyLimit)
                {
                    Print("still busy after " + BusyLimit.TotalSeconds + " s");
                    return;
                }
                Thread.Sleep(20);
            }
        }

        private T Find<T>(string idName) where T : View
        {
            var view = Top.Root.FindViewById<View>(ResourceId("Id", idName));
            if (view == null || !view.Shown)
            {
                Print("not on screen: " + idName);
                return null;
            }
            return (T)view;
        }

        /// <summary>
        /// Scrolls a horizontal scroll view by distance pixels to the right, a scroll view down.
        /// </summary>
        private static void Swipe(View view, int distance)
        {
            if (view == null) return;
            view.OnTouchEvent(new MotionEvent(MotionEventActions.Down));
            if (view is ScrollView) view.ScrollTo(0, view.ScrollY + distance);
            else view.ScrollTo(view.ScrollX + distance, 0);
            view.OnTouchEvent(new MotionEvent(MotionEventActions.Move));
            view.OnTouchEvent(new MotionEvent(MotionEventActions.Up));
        }

        #region Activities

        /// <summary>
        /// As on Android, the old top activity pauses before the new one is created and resumed. No
        /// start, stop or destroy callbacks run, though, and a paused activity stays on the stack
        /// without being stopped.
        /// </summary>
        internal void StartActivity(Type type)
        {
            Top?.Pause();
            var activity = (Activity)Activator.CreateInstance(type, true);
            Stack.Add(activity);
            activity.Create();
            activity.Resume();
        }

        /// <summary>
        /// Finishing the last activity ends the whole device and the app with "app closed"; on
        /// Android the user would return to the home screen instead.
        /// </summary>
        internal void Finish(Activity activity)
        {
            var wasTop = activity == Top;
            if (activity.Resumed) activity.Pause();
            Stack.Remove(activity);
            if (Stack.Count == 0)
            {
                End("app closed");
            }
            else if (wasTop)
            {
                Top.Resume();
            }
        }

        internal void ShowDialog(AlertDialog dialog)
        {
            Dialog = dialog;
            Print("dialog: \"" + dialog.Title + "\" \"" + dialog.Message + "\" negative \"" + dialog.Negative + "\" positive \"" + dialog.Positive + "\"");
        }

        private void PressDialogButton(string which)
        {
            var dialog = Dialog;
            if (dialog == null)
            {
                Print("no dialog");
                return;
            }
            Dialog = null;
            var positive = which == "positive";
            (positive ? dialog.PositiveHandler : dialog.NegativeHandler)?.Invoke(dialog, new Android.Content.DialogClickEventArgs(positive ? -1 : -2));
        }

        #endregion

        #region Layout

        internal void RequestLayout()
        {
            if (LayoutPending || Looper.Main == null) return;
            LayoutPending = true;
            Looper.Main.Post(Layout, 0, this);
        }

        /// <summary>
        /// Sizes from the layout parameters, a LinearLayout stacks its children, other groups place
        /// theirs at the top left; then LayoutChange for the views whose bounds changed and
        /// GlobalLayout.
        /// </summary>
        private void Layout()
        {
            LayoutPending = false;
            foreach (var activity in Stack.ToList())
            {
                var changed = new List<View>();
                Measure(activity.Root, Display.Width, Display.Height);
                Place(activity.Root, 0, 0, changed);
                activity.LaidOut = true;
                foreach (var view in changed) view.DispatchLayoutChange();
                activity.Root.ViewTreeObserver.DispatchGlobalLayout();
            }
        }

        private static void Measure(View view, int availableWidth, int availableHeight)
        {
            var parameters = view.LayoutParameters;
            Func<int, int, int> size = (wanted, available) => wanted >= 0 ? wanted : wanted == ViewGroup.LayoutParams.MatchParent ? available : -1;
            int width = size(parameters.Width, availableWidth), height = size(parameters.Height, availableHeight);
            var children = (view as ViewGroup)?.Children.Where(c => c.Visibility != ViewStates.Gone).ToList() ?? new List<View>();
            foreach (var child in children)
            {
                Measure(child, width >= 0 ? width : availableWidth, height >= 0 ? height : availableHeight);
            }
            var orientation = (view as LinearLayout)?.Orientation;
            // A view with wrap_content and no children measures 0 here, while Android measures its
            // content, such as a TextView's text. Margins, padding, gravity and weights are never
            // read, so LinearLayout children just stack at their measured sizes.
            if (width < 0)
                width = children.Count == 0 ? 0 : orientation == Orientation.Horizontal ? children.Sum(c => c.MeasuredWidth) : children.Max(c => c.MeasuredWidth);
            if (height < 0)
                height = children.Count == 0 ? 0 : orientation == Orientation.Vertical ? children.Sum(c => c.MeasuredHeight) : children.Max(c => c.MeasuredHeight);
            view.MeasuredWidth = width;
            view.MeasuredHeight = height;
        }

        private static void Place(View view, int left, int top, List<View> changed)
        {
            view.SetBounds(left, top, view.MeasuredWidth, view.MeasuredHeight, changed);
            if (!(view is ViewGroup group)) return;
            var orientation = (view as LinearLayout)?.Orientation;
            int x = 0, y = 0;
            foreach (var child in group.Children.Where(c => c.Visibility != ViewStates.Gone))
            {
                Place(child, x, y, changed);
                if (orientation == Orientation.Horizontal) x += child.MeasuredWidth;
                if (orientation == Orientation.Vertical) y += child.MeasuredHeight;
            }
            if (view is ScrollView || view is HorizontalScrollView) view.ScrollTo(view.ScrollX, view.ScrollY);
        }

        #endregion

        #region Screen

        private void Show()
        {
            var screen = new StringBuilder("screen: " + Top.GetType().Name);
            foreach (var child in Top.Root.Children) Describe(child, 1, screen);
            Print(screen.ToString());
        }

        private static void Describe(View view, int depth, StringBuilder screen)
        {
            var line = new StringBuilder().Append(' ', depth * 2);
            view.Describe(line);
            screen.AppendLine().Append(line);
            if (view is ViewGroup group)
            {
                foreach (var child in group.Children) Describe(child, depth + 1, screen);
            }
        }

        #endregion

        #region Resources

        internal string ResourceName(string kind, int id)
        {
            return ResourceClass.GetNestedType(kind).GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name;
        }

        internal int ResourceId(string kind, string name)
        {
            var field = ResourceClass.GetNestedType(kind).GetField(name);
            if (field == null)
            {
                throw new InvalidDataException("No resource " + kind + "." + name);
            }
            return (int)field.GetRawConstantValue();
        }

        internal string DrawableName(int id)
        {
            var name = ResourceName("Drawable", id);
            if (name == null || !File.Exists(Path.Combine(ResourcesDirectory, "drawable", name + ".png")))
            {
                throw new FileNotFoundException("No drawable " + (name ?? id.ToString()));
            }
            return name;
        }

        #endregion
    }
}
