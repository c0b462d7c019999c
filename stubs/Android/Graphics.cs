// A stand-in for the Android framework: bitmaps, fonts and drawables (Android.Graphics,
// Android.Graphics.Drawables). Bitmaps hold only their size and the asset they came from.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Graphics
{
    public class Point
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class Rect
    {
    }

    public struct Color
    {
        /// <summary>
        /// This is the default Color in this stub, not Android's light gray.
        /// </summary>
        public static Color LightGray => new Color();
    }

    public class ColorFilter
    {
    }

    public class LightingColorFilter : ColorFilter
    {
        /// <summary>
        /// Both arguments are ignored in this stub and nothing is drawn with the filter.
        /// </summary>
        public LightingColorFilter(Color mul, int add)
        {
        }
    }

    public class Typeface
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            // The asset is only opened and closed, so a missing file still fails; no font is read
            // from it.
            mgr.Open(path).Dispose();
            return new Typeface();
        }
    }

    public class Bitmap : IDisposable
    {
        internal int Width { get; }
        internal int Height { get; }

        /// <summary>
        /// The asset the bitmap was decoded from, so the screen tells which image a view holds.
        /// </summary>
        internal string Source { get; }

        internal Bitmap(int width, int height, string source)
        {
            Width = width;
            Height = height;
            Source = source;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Reads a PNG's width and height from its header.
    /// </summary>
    public static class BitmapFactory
    {
        public class Options
        {
            public bool InJustDecodeBounds { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public int InSampleSize { get; set; }
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            return DecodeStream(stream, null, null);
        }

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            var header = new byte[24];
            var read = 0;
            while (read < header.Length)
            {
                var n = stream.Read(header, read, header.Length - read);
                if (n == 0) break;
                read += n;
            }
            // Anything that is not a PNG gives null in this stub, while Android also decodes JPEG,
            // GIF and WebP.
            if (read < header.Length || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
            {
                return null;
            }
            Func<int, int> bigEndian = i => (header[i] << 24) | (header[i + 1] << 16) | (header[i + 2] << 8) | header[i + 3];
            int width = bigEndian(16), height = bigEndian(20);
            if (opts != null && opts.InJustDecodeBounds)
            {
                // Only the bounds were wanted; as on a phone, the stream stays past what was read.
                opts.OutWidth = width;
                opts.OutHeight = height;
                return null;
            }
            // Any sample size is used as given here; with 3, a 300-pixel width becomes 100, while
            // Android rounds the sample size down to a power of two, which is 2, giving 150.
            var sampleSize = opts != null ? Math.Max(1, opts.InSampleSize) : 1;
            return new Bitmap(width / sampleSize, height / sampleSize, (stream as AssetManager.AssetStream)?.AssetPath);
        }

        public static Task<Bitmap> DecodeStreamAsync(Stream stream, Rect outPadding, Options opts)
        {
            return Task.FromResult(DecodeStream(stream, outPadding, opts));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal int Alpha { get; private set; } = 255;
        internal ColorFilter ColorFilter { get; private set; }

        public virtual bool IsStateful => false;

        public bool SetState(int[] stateSet)
        {
            return OnStateChange(stateSet);
        }

        protected virtual bool OnStateChange(int[] state)
        {
            return false;
        }

        public Drawable Mutate()
        {
            return this;
        }

        public void SetColorFilter(ColorFilter colorFilter)
        {
            ColorFilter = colorFilter;
        }

        public void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }

        public void InvalidateSelf()
        {
        }

        /// <summary>
        /// What the drawable shows: an asset path or a drawable resource's name.
        /// </summary>
        internal virtual string Image => null;
    }

    public class BitmapDrawable : Drawable
    {
        internal Bitmap Bitmap { get; }

        internal BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        internal override string Image => Bitmap.Source;
    }

    internal class ResourceDrawable : Drawable
    {
        private readonly string Name;

        internal ResourceDrawable(string name)
        {
            Name = name;
        }

        internal override string Image => "@drawable/" + Name;
    }

    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] Layers;

        public LayerDrawable(Drawable[] layers)
        {
            Layers = layers;
        }

        internal override string Image => Layers.Length > 0 ? Layers[0]?.Image : null;
    }
}
