// A stand-in for the Android framework: value animators on the main thread (Android.Animation).
using System;
using Android.OS;

namespace Android.Animation
{
    public interface ITimeInterpolator
    {
        float GetInterpolation(float input);
    }

    /// <summary>
    /// Runs on the main thread over its duration, about sixty frames a second: the first frame
    /// comes at once in Start, the last one ends it.
    /// </summary>
    public class ValueAnimator
    {
        public class AnimatorUpdateEventArgs : EventArgs
        {
            public ValueAnimator Animation { get; }

            internal AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }
        }

        private float[] Values;
        private long Duration = 300;
        private ITimeInterpolator Interpolator;
        private long StartTime;

        public object AnimatedValue { get; private set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;
        public event EventHandler AnimationEnd;
#pragma warning disable CS0067 // nothing cancels an animation here
        public event EventHandler AnimationCancel;
#pragma warning restore CS0067

        public static ValueAnimator OfFloat(params float[] values)
        {
            return new ValueAnimator { Values = values };
        }

        public ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void SetInterpolator(ITimeInterpolator value)
        {
            Interpolator = value;
        }

        public void Start()
        {
            StartTime = Looper.Main.Now;
            Frame();
        }

        private void Frame()
        {
            var fraction = Duration <= 0 ? 1f : Math.Min(1f, (Looper.Main.Now - StartTime) / (float)Duration);
            // A null interpolator leaves the fraction linear in this stub, unlike Android, whose
            // default eases in and out.
            var shaped = Interpolator != null ? Interpolator.GetInterpolation(fraction) : fraction;
            // Only the first and last values count in this stub; Android passes through every
            // value given to OfFloat.
            AnimatedValue = Values[0] + (Values[Values.Length - 1] - Values[0]) * shaped;
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
            if (fraction >= 1f)
            {
                AnimationEnd?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                Looper.Main.Post(Frame, 16, this);
            }
        }
    }
}
