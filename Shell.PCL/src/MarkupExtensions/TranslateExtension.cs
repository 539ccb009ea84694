/*
 * A XAML markup extension that returns the translation of its Text. Text is the content property,
 * so it can be given positionally; null gives an empty string.
 */
using System;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Shell.PCL.MarkupExtensions
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            return TranslationService.Translated(Text);
        }
    }

}
