namespace Shell.PCL.ViewCellTemplates {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsIntegerConfigurationCell : global::Xamarin.Forms.ViewCell {
        
        /// <summary>
        /// Numeric keypad entry; the two-way binding writes typed edits to Config.Value.
        /// </summary>
        public SettingsIntegerConfigurationCell() {
            this.InitializeComponent();
        }
    }
}
