/*
 * Loads an image from the app's assets into an ImageView, either blocking or awaiting the decode.
 * The image is decoded at reduced resolution for the view's current Width and Height.
 */
using Android.App;
using Android.Graphics;
using Android.Widget;

using Schnittkraftmeister.Android.Helpers;

using System;
using System.IO;
using System.Threading.Tasks;

namespace Schnittkraftmeister.Android.Extensions
{
    public static class ImageViewExtensions 
    {
        public static void SetSampledImageBitmapFromUri(this ImageView imageView, Uri imageUri)
        {
			// The Uri's OriginalString is used as the asset path, so a relative Uri names a file
			// inside the assets folder.
			using (Stream stream = Application.Context.Assets.Open(imageUri.OriginalString))
			using (Bitmap bm = BitmapFactoryHelper.DecodeSampledBitmapFromStream(stream, imageView.Width, imageView.Height))
            {
				imageView.SetImageBitmap(bm);
            }
        }

		public static async Task SetSampledImageBitmapFromUriAsync(this ImageView imageView, Uri imageUri)
		{
			using (Stream stream = Application.Context.Assets.Open(imageUri.OriginalString))
			using (Bitmap bm = await BitmapFactoryHelper.DecodeSampledBitmapFromStreamAsync(stream, imageView.Width, imageView.Height))
			{
				imageView.SetImageBitmap(bm);
			}
		}
    }
}
