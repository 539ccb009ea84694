/*
 * A list cell, built from compiled XAML, that passes pan gesture updates on to subscribers of its
 * OnSwipe event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.TemplateSelector.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZebraLightCell : ViewCell
    {
        public event EventHandler<PanUpdatedEventArgs> OnSwipe;  
        
        public ZebraLightCell()
        {
            InitializeComponent();
        }

        private void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // With no subscribers this does nothing; the original sender and event arguments are
            // passed through unchanged.
            OnSwipe?.Invoke(sender, e);  
        }
    }
}
