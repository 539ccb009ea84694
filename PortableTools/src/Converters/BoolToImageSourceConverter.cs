/*
 * Maps a binding value to one of two image sources set on the converter. Anything other than
 * boolean true yields Fail, including null or a value that is not a bool. Converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PortableTools.Converters
{
    // true -> Success image, false -> Fail image.
    public class BoolToImageSourceConverter : IValueConverter
    {
        public ImageSource Success { get; set; }

        public ImageSource Fail { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? Success : Fail;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
