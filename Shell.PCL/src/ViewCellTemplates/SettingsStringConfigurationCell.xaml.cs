namespace Shell.PCL.ViewCellTemplates {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsStringConfigurationCell : global::Xamarin.Forms.ViewCell {
        
        /// <summary>
        /// Plain text entry bound two way; typing updates Config.Value.
        /// </summary>
        public SettingsStringConfigurationCell() {
            this.InitializeComponent();
        }
    }
}
