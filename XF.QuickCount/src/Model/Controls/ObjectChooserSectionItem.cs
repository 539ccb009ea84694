using Xamarin.Forms;

namespace XF.QuickCount.Model.Controls
{
    /// <summary>
    /// One entry of the sectioned chooser; TagObj carries the object it was built from.
    /// </summary>
    public class ObjectChooserSectionItem
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Info { get; set; }
        public string Section { get; set; }
        public object TagObj { get; set; }
        public Color IndicatorColor { get; set; }
    }
}
