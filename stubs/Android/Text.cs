// A stand-in for the Android framework: styled text (Android.Text, Android.Text.Style).
using System;
using System.Collections.Generic;
using System.Text;
using Java.Lang;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Text with styles over ranges of it; deleting text moves and shrinks the ranges.
    /// </summary>
    public class SpannableStringBuilder : ICharSequence
    {
        private readonly StringBuilder Text;

        private readonly List<(object What, int Start, int End)> Spans = new List<(object, int, int)>();

        public SpannableStringBuilder(ICharSequence text)
        {
            Text = new StringBuilder(text.ToString());
        }

        public void SetSpan(object what, int start, int end, int flags)
        {
            // The flags are ignored, and a bad range throws IndexOutOfRangeException, not
            // Android's IndexOutOfBoundsException.
            if (start < 0 || end < start || end > Text.Length)
            {
                throw new IndexOutOfRangeException("span " + start + " ... " + end);
            }
            Spans.Add((what, start, end));
        }

        public SpannableStringBuilder Delete(int start, int end)
        {
            Text.Remove(start, end - start);
            Func<int, int> shift = p => p <= start ? p : p >= end ? p - (end - start) : start;
            for (var i = 0; i < Spans.Count; i++)
            {
                Spans[i] = (Spans[i].What, shift(Spans[i].Start), shift(Spans[i].End));
            }
            return this;
        }

        public override string ToString()
        {
            return Text.ToString();
        }
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle
    {
    }
}
