/*
 * Code-behind for a compiled-XAML cell that passes each pan update its handler receives on to
 * OnSwipe subscribers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.TemplateSelector.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZebraDarkCell
    {
        public event EventHandler<PanUpdatedEventArgs> OnSwipe;

        public ZebraDarkCell ()
        {
            InitializeComponent ();
        }

        private void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // With no subscribers the update is dropped; subscribers get the gesture's sender, not
            // this cell.
            OnSwipe?.Invoke(sender,e);
        }
    }
}
