/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PortableTools.AttachedBehaviors;
using PortableTools.Pages;

namespace XF.QuickCount.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetSerialNumbersView : ShellContentPage
    {
        #region ctor
        /// <summary>
        /// InitializeComponent builds the XAML-declared controls; without it the page shows
        /// nothing.
        /// </summary>
        public SetSerialNumbersView() => InitializeComponent();
        #endregion
    }
}
