/*
 * Subclasses the Xamarin.Forms WebView with an empty constructor, adding no members of its own.
 */
using Xamarin.Forms;

namespace Shell.PCL.Controls
{
    public class CustomWebView : WebView
    {
        public CustomWebView()
        {           
        }
    }
}
