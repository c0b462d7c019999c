// A stand-in for the Android framework: the widgets the app's layouts use (Android.Widget).
using System;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal, Vertical
    }

    public class LinearLayout : ViewGroup
    {
        public Orientation Orientation { get; set; }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// Scrolls its first child vertically, within the child's height.
    /// </summary>
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void ScrollTo(int x, int y)
        {
            var child = GetChildAt(0);
            base.ScrollTo(0, child == null ? y : Math.Max(0, Math.Min(y, child.Height - Height)));
        }

        public void SmoothScrollTo(int x, int y)
        {
            // This jumps straight to the position with no animation, unlike Android, which
            // animates the scroll.
            ScrollTo(x, y);
        }
    }

    /// <summary>
    /// Scrolls its first child horizontally, within the child's width.
    /// </summary>
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context, null)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(null, null)
        {
        }

        public override void ScrollTo(int x, int y)
        {
            var child = GetChildAt(0);
            base.ScrollTo(child == null ? x : Math.Max(0, Math.Min(x, child.Width - Width)), 0);
        }

        public void SmoothScrollTo(int x, int y)
        {
            // This also jumps straight to the position without Android's animation.
            ScrollTo(x, y);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        internal override Drawable ShownDrawable => Drawable;

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            RefreshDrawableState();
        }

        public void SetImageBitmap(Bitmap bm)
        {
            SetImageDrawable(bm != null ? new BitmapDrawable(bm) : null);
        }

        /// <summary>
        /// Resources/drawable/NAME.png must exist.
        /// </summary>
        public void SetImageResource(int resId)
        {
            SetImageDrawable(new ResourceDrawable(Device.Current.DrawableName(resId)));
        }

        internal override void Describe(StringBuilder line)
        {
            base.Describe(line);
            if (Drawable?.Image != null) line.Append(" image=").Append(Drawable.Image);
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Null until set in this stub, while Android's text is empty rather than null.
        /// </summary>
        public virtual string Text { get; set; }

        public Typeface Typeface { get; set; }

        internal override void Describe(StringBuilder line)
        {
            base.Describe(line);
            if (!string.IsNullOrEmpty(Text)) line.Append(" \"").Append(Text).Append('"');
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class EditText : TextView
    {
        private string _text;

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public override string Text
        {
            get { return _text; }
            set
            {
                // Setting the same text raises no TextChanged here, while Android notifies its
                // listeners on every set.
                if (_text != value)
                {
                    _text = value;
                    TextChanged?.Invoke(this, new TextChangedEventArgs());
                }
            }
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
