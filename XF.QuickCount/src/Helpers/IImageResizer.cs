/*
 * Platform hook that resizes image bytes to a width and height and reads an image's size as a
 * float pair.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XF.QuickCount.Helpers
{
    public interface IImageResizer
    {
        Task<byte[]> ResizeImage(byte[] imageData, float width, float height);

        Task<(float, float)> GetImageSize(byte[] imageData);
    }
}
