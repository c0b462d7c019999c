/*
 * Decodes a bitmap from a seekable stream in two passes. The first pass reads only the image
 * bounds. The second decodes with a sample size chosen from those bounds and the requested size.
 * The async method follows the same steps with awaited decodes.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Android.Graphics;

namespace Schnittkraftmeister.Android.Helpers
{
    internal static class BitmapFactoryHelper
    {
        /// <summary>
        /// Divides the image's shorter side by the requested size on that same axis. A 4000x3000
        /// image for 1000x750 gives 3000 / 750 = 4, and an 800x600 image that already fits gives 1.
        /// The ratio is truncated, so 3000 / 800 = 3.75 becomes 3.
        /// </summary>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;
        
            if (height > reqHeight || width > reqWidth)
            {
                inSampleSize = width > height ? height / reqHeight : width / reqWidth;
            }
            
            return (int)inSampleSize;
        }

        public static Bitmap DecodeSampledBitmapFromStream(Stream str, int reqWidth, int reqHeight)
        {
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            // With InJustDecodeBounds set, no pixels are decoded; the call only fills OutWidth and
            // OutHeight in options for the size calculation.
            using (Bitmap result = BitmapFactory.DecodeStream(str, null, options)) { }

            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);
            options.InJustDecodeBounds = false;
            // The second decode reads the same stream again, so the stream has to allow a second
            // read from the start; it is rewound there first.
            str.Seek(0, SeekOrigin.Begin);
            return BitmapFactory.DecodeStream(str, null, options);
        }

		public static async Task<Bitmap> DecodeSampledBitmapFromStreamAsync(Stream str, int reqWidth, int reqHeight)
		{
			BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
			using (Bitmap result = await BitmapFactory.DecodeStreamAsync(str, null, options)) { }

			options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);
			options.InJustDecodeBounds = false;
			str.Seek(0, SeekOrigin.Begin);
			return await BitmapFactory.DecodeStreamAsync(str, null, options);
		}
    }
}
