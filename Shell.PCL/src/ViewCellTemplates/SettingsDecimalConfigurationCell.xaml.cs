namespace Shell.PCL.ViewCellTemplates {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsDecimalConfigurationCell : global::Xamarin.Forms.ViewCell {
        
        /// <summary>
        /// Entry binds Config.Value two way, so typed text is written back.
        /// </summary>
        public SettingsDecimalConfigurationCell() {
            this.InitializeComponent();
        }
    }
}
