/*
 * Turns a bound file path string into an image source loaded from that file.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
namespace Shell.PCL.Helpers.Converters
{
    public class PathImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string pathImage = value as string;
            // Anything that is not a string, including null, gives null, so the target shows no
            // image.
            if (pathImage == null)
                return null;

            return ImageSource.FromFile(pathImage);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
