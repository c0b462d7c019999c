// A stand-in for the Android framework: views, their tree and inflation from layout files
// (Android.Views, Android.Views.Animations).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible, Invisible, Gone
    }

    public enum MotionEventActions
    {
        Down, Up, Move
    }

    public class MotionEvent
    {
        public MotionEventActions Action { get; }

        internal MotionEvent(MotionEventActions action)
        {
            Action = action;
        }
    }

    public interface IViewParent
    {
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>
    /// One fixed landscape display.
    /// </summary>
    public class Display
    {
        /// <summary>
        /// Every display reports 1280 by 720 in this stub, while Android reports the device's own
        /// screen size.
        /// </summary>
        internal const int Width = 1280, Height = 720;

        public void GetSize(Point outSize)
        {
            outSize.X = Width;
            outSize.Y = Height;
        }
    }

    public class ViewTreeObserver
    {
        public event EventHandler GlobalLayout;

        internal void DispatchGlobalLayout()
        {
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }
    }

    public class View
    {
        public class TouchEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public MotionEvent Event { get; }

            internal TouchEventArgs(MotionEvent e)
            {
                Event = e;
            }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
        }

        private ViewStates _visibility;
        private bool _enabled = true;
        private ViewTreeObserver _viewTreeObserver;
        private Drawable _background;

        public View(Context context, IAttributeSet attrs)
        {
            // The attribute set is ignored here; LayoutInflater.Build sets the few attributes it
            // knows after the view is made, while an Android view reads its attributes in this
            // constructor.
            Context = context;
        }

        public Context Context { get; }
        /// <summary>
        /// A view without an id keeps Id 0 in this stub, not Android's NO_ID of -1, so
        /// FindViewById(0) returns the first view that has no id, often this one.
        /// </summary>
        public int Id { get; set; }
        public object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public float Alpha { get; set; } = 1;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        internal int MeasuredWidth, MeasuredHeight;
        /// <summary>
        /// Defaults to MatchParent in both directions in this stub, while an Android view has null
        /// layout parameters until some are set.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        public ViewStates Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    RequestLayout();
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                RefreshDrawableState();
            }
        }

        internal bool Pressed { get; private set; }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public ViewTreeObserver ViewTreeObserver =>
            Parent is View parent ? parent.ViewTreeObserver : (_viewTreeObserver = _viewTreeObserver ?? new ViewTreeObserver());

        public Drawable Background => _background;

        public void SetBackgroundDrawable(Drawable d)
        {
            _background = d;
            RefreshDrawableState();
        }

        public void RequestLayout()
        {
            Device.Current?.RequestLayout();
        }

        /// <summary>
        /// Runs the action on the main thread after what is already queued, a layout pass among it.
        /// </summary>
        public bool Post(Action action)
        {
            // Always goes to the main looper's queue, with the view as its token, even if the view
            // is in no tree; Android holds posts from a view that is not attached until it is
            // attached.
            Android.OS.Looper.Main.Post(action, 0, this);
            return true;
        }

        internal int ScrollXValue, ScrollYValue;

        public int ScrollX
        {
            get { return ScrollXValue; }
            set { ScrollTo(value, ScrollYValue); }
        }

        public int ScrollY
        {
            get { return ScrollYValue; }
            set { ScrollTo(ScrollXValue, value); }
        }

        public virtual void ScrollTo(int x, int y)
        {
            int oldX = ScrollXValue, oldY = ScrollYValue;
            ScrollXValue = x;
            ScrollYValue = y;
            if (oldX != x || oldY != y)
            {
                OnScrollChanged(x, y, oldX, oldY);
            }
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }

        /// <summary>
        /// Tap never calls this method, so an override that returns true, as in
        /// HorizontalScrollView, does not stop a tap here; on Android onTouchEvent handles the
        /// press and the click.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Descendants().FirstOrDefault(v => v.Id == id);
        }

        public View FindViewWithTag(object tag)
        {
            return Descendants().FirstOrDefault(v => Equals(v.Tag, tag));
        }

        internal IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
            {
                foreach (var view in group.Children.SelectMany(child => child.Descendants()))
                {
                    yield return view;
                }
            }
        }

        public void GetLocationOnScreen(int[] location)
        {
            float x = Left + TranslationX, y = Top + TranslationY;
            for (var parent = Parent as View; parent != null; parent = parent.Parent as View)
            {
                x += parent.Left + parent.TranslationX - parent.ScrollXValue;
                y += parent.Top + parent.TranslationY - parent.ScrollYValue;
            }
            location[0] = (int)x;
            location[1] = (int)y;
        }

        internal bool Shown => Visibility == ViewStates.Visible && (!(Parent is View parent) || parent.Shown);

        /// <summary>
        /// A tap runs the Touch handlers first, where Handled stops it, then Click; only for an
        /// enabled view.
        /// </summary>
        internal void Tap()
        {
            if (!Enabled)
            {
                return;
            }
            foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
            {
                var args = new TouchEventArgs(new MotionEvent(action));
                Touch?.Invoke(this, args);
                if (args.Handled)
                {
                    return;
                }
                Pressed = action == MotionEventActions.Down;
                RefreshDrawableState();
            }
            Click?.Invoke(this, EventArgs.Empty);
        }

        protected void RefreshDrawableState()
        {
            var state = new List<int>();
            if (Enabled) state.Add(Android.Resource.Attribute.StateEnabled);
            if (Pressed) state.Add(Android.Resource.Attribute.StatePressed);
            foreach (var drawable in new[] { _background, ShownDrawable })
            {
                if (drawable != null && drawable.IsStateful) drawable.SetState(state.ToArray());
            }
        }

        internal virtual Drawable ShownDrawable => null;

        internal void SetBounds(int left, int top, int width, int height, List<View> changed)
        {
            if (Left != left || Top != top || Width != width || Height != height)
            {
                Left = left;
                Top = top;
                Width = width;
                Height = height;
                changed.Add(this);
            }
        }

        internal void DispatchLayoutChange()
        {
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs());
        }

        /// <summary>
        /// One line of the screen: id, type, visibility, alpha, disabled, text, image, translation
        /// and scroll where they matter.
        /// </summary>
        internal virtual void Describe(StringBuilder line)
        {
            var id = Device.Current.ResourceName("Id", Id);
            if (id != null) line.Append(id).Append(' ');
            line.Append(GetType().Name);
            if (Visibility != ViewStates.Visible) line.Append(' ').Append(Visibility.ToString().ToLowerInvariant());
            if (Alpha != 1) line.Append(" alpha=").Append(Alpha.ToString("0.##", CultureInfo.InvariantCulture));
            if (!Enabled) line.Append(" disabled");
            if (TranslationX != 0 || TranslationY != 0) line.Append(" translation=").Append((int)TranslationX).Append(',').Append((int)TranslationY);
            if (ScrollXValue != 0 || ScrollYValue != 0) line.Append(" scroll=").Append(ScrollXValue).Append(',').Append(ScrollYValue);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams
        {
            public const int MatchParent = -1, WrapContent = -2;

            public int Width { get; set; }
            public int Height { get; set; }

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }
        }

        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => Children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] : null;
        }

        /// <summary>
        /// A view that still has a parent moves here.
        /// </summary>
        public void AddView(View child)
        {
            (child.Parent as ViewGroup)?.Children.Remove(child);
            // Android throws IllegalStateException for a child that already has a parent instead
            // of moving it.
            Children.Add(child);
            child.Parent = this;
            RequestLayout();
        }

        public void RemoveAllViews()
        {
            foreach (var child in Children) child.Parent = null;
            Children.Clear();
            RequestLayout();
        }
    }

    public class LayoutInflater
    {
        private readonly Context Context;

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>
        /// Builds the views of Resources/layout/NAME.xml; attached to the root, the root is
        /// returned, as on Android.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var device = Device.Current;
            var file = Path.Combine(device.ResourcesDirectory, "layout", device.ResourceName("Layout", resource) + ".xml");
            var view = Build(XDocument.Load(file).Root, device);
            // With attachToRoot false the root is not used at all here; Android would still use it
            // to build the view's layout parameters.
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private class AttributeSet : IAttributeSet
        {
        }

        private View Build(XElement element, Device device)
        {
            var name = element.Name.LocalName;
            var type = name.Contains('.')
                ? device.App.GetType(name) ?? typeof(View).Assembly.GetType(name)
                : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
            if (type == null)
            {
                throw new InvalidDataException("Unknown view " + name);
            }
            var view = (View)Activator.CreateInstance(type, Context, new AttributeSet());
            Func<string, string> attribute = local => (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == local);
            Func<string, string> reference = value => value.Substring(value.IndexOf('/') + 1);

            // Only id, tag, text, src, visibility, orientation and the two layout sizes are read;
            // any other attribute, such as padding, margins or gravity, has no effect in this
            // stub, while Android applies all of them.
            var id = attribute("id");
            if (id != null) view.Id = device.ResourceId("Id", reference(id));
            var tag = attribute("tag");
            if (tag != null) view.Tag = tag;
            var text = attribute("text");
            // Only @string/ references are resolved here; any other text, including other @
            // references, is shown as written, while Android resolves those references too.
            if (text != null) ((TextView)view).Text = text.StartsWith("@string/") ? Context.Resources.GetString(device.ResourceId("String", reference(text))) : text;
            var src = attribute("src");
            if (src != null) ((ImageView)view).SetImageResource(device.ResourceId("Drawable", reference(src)));
            var visibility = attribute("visibility");
            if (visibility != null) view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            var orientation = attribute("orientation");
            if (orientation != null) ((LinearLayout)view).Orientation = orientation == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            view.LayoutParameters = new ViewGroup.LayoutParams(Dimension(attribute("layout_width")), Dimension(attribute("layout_height")));

            foreach (var child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(child, device));
            }
            return view;
        }

        private static int Dimension(string value)
        {
            // A missing size becomes WrapContent in this stub; Android throws when a view it
            // places in a parent has no layout_width or layout_height.
            if (value == null || value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            // The unit is only trimmed off, so "10dp", "10sp" and "10px" all give 10; Android
            // scales dp by screen density and sp by density and font scale.
            return int.Parse(value.TrimEnd('d', 'p', 's', 'x'), CultureInfo.InvariantCulture);
        }
    }
}

namespace Android.Views.Animations
{
    public class AccelerateDecelerateInterpolator : ITimeInterpolator
    {
        public float GetInterpolation(float input)
        {
            return (float)(Math.Cos((input + 1) * Math.PI) / 2.0) + 0.5f;
        }
    }
}
