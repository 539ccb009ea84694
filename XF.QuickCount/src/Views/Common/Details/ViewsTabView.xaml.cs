/*
 * Code-behind for a tab whose XAML is compiled at build time and loaded by its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Views.Common.Details
{
       [XamlCompilation(XamlCompilationOptions.Compile)]
       public partial class ViewsTabView : ContentTab
       {
              public ViewsTabView()
              {
                     // Builds the controls declared in the XAML; named elements are null until
                     // this runs.
                     InitializeComponent();
              }
       }
}
