/*
 * A list cell whose pan handler forwards every pan update unchanged to subscribers of its swipe
 * event.
 */
namespace XF.QuickCount.DataTemplates {
    
    
    /// <summary>
    /// LineCellTemplate
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LineCellTemplate : global::Xamarin.Forms.ViewCell {
        
        public event System.EventHandler<Xamarin.Forms.PanUpdatedEventArgs> OnSwipe; 

        public LineCellTemplate() { 
            // Builds the cell's layout from its compiled XAML.
            this.InitializeComponent(); 
        } 

        private void PanGestureRecognizer_OnPanUpdated(object sender, Xamarin.Forms.PanUpdatedEventArgs e) {
            // Passes on the gesture's own sender rather than this cell, and raises nothing when no
            // one has subscribed.
            this.OnSwipe?.Invoke(sender, e);
        } 
    }
}
