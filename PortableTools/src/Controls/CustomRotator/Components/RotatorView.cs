using Xamarin.Forms;

namespace PortableTools.Controls.CustomRotator.Components
{
    // One page of content shown in a rotator.
    public class RotatorView : ContentView
    {
    }
}
