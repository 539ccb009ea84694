/*
 * A XAML markup extension that turns its Source text, which can be given as element content, into
 * an embedded-resource image source, or null when Source is unset.
 */
using System;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Helpers
{
    [Xamarin.Forms.ContentProperty(nameof(Source))]
    public class ImageResourceExtension : Xamarin.Forms.Xaml.IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            return Xamarin.Forms.ImageSource.FromResource(Source);
        }
    }
}
