/*
 * Applies the given styles to the text between the first two occurrences of a token, then removes
 * both tokens.
 */
using System;

using Java.Lang;

using Android.Text;
using Android.Text.Style;

namespace Schnittkraftmeister.Android.Extensions
{
    public class ICharSequenceExtensions
    {
        public static ICharSequence SetSpanBetweenTokens(ICharSequence text, string token, params CharacterStyle[] cs)
        {
            int tokenLen = token.Length;
            int start = text.ToString().IndexOf(token) + tokenLen;
            int end = text.ToString().IndexOf(token, start);

            if (start > -1 && end > -1)
            {
                SpannableStringBuilder sb = new SpannableStringBuilder(text);
                foreach (CharacterStyle c in cs)
                {
                    sb.SetSpan(c, start, end, 0);
                }

                // For "a*b*c" with token "*", start is 2 and end is 3, so the spans cover "b". The
                // closing token is deleted before the opening one so the earlier indices stay
                // valid, which leaves "abc".
                sb.Delete(end, end + tokenLen);
                sb.Delete(start - tokenLen, start);

                text = sb;
            }

            return text;
        }
    }
}
