/*
 * Picks a DataTemplate for each TableViewItem row: rows with AllowSwipping false get a new
 * template built on LoadTemplate, which yields no content, and all other rows get InfoTemplate.
 */
using Xamarin.Forms;
using XF.QuickCount.Model.Table;

namespace XF.QuickCount.TemplateSelector
{
    public class OnHandSwipeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate InfoTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }

        public OnHandSwipeTemplateSelector()
        {
            EmptyTemplate = new DataTemplate();
        }

        /// <summary>
        /// The item must be a TableViewItem, since any other type makes the cast throw.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Rows with swiping turned off get a template whose content loader returns null.
            return ((TableViewItem)item).AllowSwipping == false ? new DataTemplate(LoadTemplate) : InfoTemplate;
        }

        private object LoadTemplate()
        {
            return null;
        }
    }
}
