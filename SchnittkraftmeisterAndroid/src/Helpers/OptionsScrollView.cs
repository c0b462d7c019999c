/*
 * A horizontal scroll view that snaps to whole pages of PageWidth pixels when the finger lifts.
 * OnScrollChanged records the last scroll direction, and the snap leans a quarter page toward it.
 * A PageWidth of zero or less turns snapping off.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using System;

namespace Schnittkraftmeister.Android.Helpers
{
    public class OptionsScrollView : HorizontalScrollView
    {
		public int PageWidth { get; set; }
		private int ScrollingDirection;

        public OptionsScrollView(Context context) : base(context){ }
        public OptionsScrollView(Context context, IAttributeSet attrs) : base(context, attrs){ }
        public OptionsScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle){ }
        protected OptionsScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer){ }

		public override bool OnTouchEvent(MotionEvent evt)
        {
            bool handled = base.OnTouchEvent(evt);
			if (evt.Action == MotionEventActions.Up && PageWidth > 0)
            {
				// Take PageWidth 400 and ScrollX 120. Moving right gives (120 + 100) / 400 = 0.55,
				// which rounds to page 1 at 400. Moving left gives 20 / 400 = 0.05, which rounds
				// to page 0.
				int currentPageNumber = (int)Math.Round((ScrollX + PageWidth * 0.25 * ScrollingDirection) / PageWidth);
				SmoothScrollTo(currentPageNumber * PageWidth, 0);
            }

            return handled;
        }

		protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
		{
			ScrollingDirection = l < oldl ? -1 : 1;
		}
    }
}
