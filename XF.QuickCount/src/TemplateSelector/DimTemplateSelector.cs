/*
 * Chooses a list cell template, using the dim template only for extended table items that allow
 * editing.
 */
using Xamarin.Forms;
using XF.QuickCount.Model.Table;

namespace XF.QuickCount.TemplateSelector
{
    public class DimTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate DimTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var tvie = item as TableViewItemExtended;
            // Any other item, including null, gets the plain item template.
            if (tvie == null)
            {
                return ItemTemplate;
            }
            return tvie.AllowEdit == true ? DimTemplate : ItemTemplate;
        }
    }
}
