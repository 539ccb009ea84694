using Xamarin.Forms;

namespace PortableTools.Pages
{
    // Base page of the shell's views; the view model manager binds it to its view model.
    public class ShellContentPage : ContentPage
    {
    }
}
