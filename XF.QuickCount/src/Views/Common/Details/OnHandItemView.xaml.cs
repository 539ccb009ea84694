/*
 * Code-behind for a compiled XAML view: the constructor loads its markup, and one handler clears
 * list selections.
 */
using PortableTools.AttachedBehaviors;
using Shell.PCL.MarkupExtensions;
using XF.QuickCount.CustomControl;
using XF.QuickCount.TemplateSelector.DataTemplates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnHandItemView
    {
        public OnHandItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the row right after it is selected, so the same row can be picked again; the cast
        /// throws if the sender is not a ListView.
        /// </summary>
        void UnselectRow(System.Object sender,
                        Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
      }
}
