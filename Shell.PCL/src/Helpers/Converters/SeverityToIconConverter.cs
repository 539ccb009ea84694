/*
 * One-way binding converter that maps a DeviceLogLevel to the file name of an icon image;
 * ConvertBack throws.
 */
using System;
using Xamarin.Forms;
using System.Globalization;
using SOLRIFEN.Model.Enums;

namespace Shell.PCL.Helpers.Converters
{
    public class SeverityToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DeviceLogLevel? severity = value as DeviceLogLevel?;

            // A null value, or any value that is not a DeviceLogLevel, becomes null after the cast
            // and falls back to the info icon.
            if (severity == null)
                return "info.png";

            switch (severity)
            {
                case DeviceLogLevel.Info:
                    return "info.png";
                case DeviceLogLevel.Error:
                    return "error.png";
                case DeviceLogLevel.Success:
                    return "success.png";
                // Warning and any other level without its own case share the warning icon.
                case DeviceLogLevel.Warning:
                default:
                    return "warning.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
