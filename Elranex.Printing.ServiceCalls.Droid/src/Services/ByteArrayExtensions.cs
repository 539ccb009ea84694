/*
 * Decodes a whole byte array as an encoded image into an Android Bitmap, which is null when
 * decoding fails.
 */
using Android.Graphics;

namespace Elranex.Printing.ServiceCalls.Droid.Services
{
    public static class ByteArrayExtensions
    {
        public static Bitmap GetImageFromByteArray(this byte[] imageBuffer)
        {
            return BitmapFactory.DecodeByteArray(imageBuffer, 0, imageBuffer.Length);
        }
    }
}
