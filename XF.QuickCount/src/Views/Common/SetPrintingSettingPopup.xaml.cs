/*
 * Xamarin.Forms content view whose constructor just loads its XAML-defined layout.
 */
using Autofac;
using Model;
using Xamarin.Forms;

namespace XF.QuickCount.Views.Common
{ 
    public partial class SetPrintingSettingPopup : ContentView
    {
        public SetPrintingSettingPopup()
        {
            // Creates the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
