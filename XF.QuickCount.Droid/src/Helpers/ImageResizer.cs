/*
 * Decodes image bytes with Android's BitmapFactory, either to measure them or to rescale them to
 * an exact size and re-encode them as JPEG.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using XF.QuickCount.Helpers;

namespace XF.QuickCount.Droid.Helpers
{
    /// <summary>Scales photos down before they are uploaded.</summary>
    public class ImageResizer : IImageResizer
    {
        public Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            var original = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            var matrix = new Matrix();
            // The two axes are scaled separately, so the aspect ratio is not kept: resizing
            // 4000×3000 to 800×800 gives factors 0.2 and about 0.267.
            matrix.PreScale(width / original.Width, height / original.Height);
            var resized = Bitmap.CreateBitmap(original, 0, 0, original.Width, original.Height, matrix, true);
            using (var ms = new MemoryStream())
            {
                // Quality 100 means the least JPEG compression, so the output can stay large even
                // after downscaling.
                resized.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                // Both methods do their work synchronously and return an already completed task.
                return Task.FromResult(ms.ToArray());
            }
        }

        public Task<(float, float)> GetImageSize(byte[] imageData)
        {
            var image = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            return Task.FromResult(((float)image.Width, (float)image.Height));
        }
    }
}
