using Xamarin.Forms;

namespace XF.QuickCount.Model.Table
{
    /// <summary>Row with a colour bar, an extra detail line and edit/secondary flags (dimension rows).</summary>
    public class TableViewItemExtended : TableViewItem
    {
        public TableViewItemExtended(string title, string subtitle, string info, string image, object origin, Color color, Aspect aspect,
            ImageSource imageSource, object tag, string section, string meta = "", string extra = "", bool allowEdit = false, bool emphasizeInfo = false)
            : base(title, subtitle, image, origin, tag, section, info, emphasizeInfo)
        {
            Color = color;
            Aspect = aspect;
            if (imageSource != null)
                ImageSource = imageSource;
            DetailExtra = meta;
            DetailTwo = extra;
            AllowEdit = allowEdit;
        }

        public Color Color { get; set; }
        public Aspect Aspect { get; set; }
        public string DetailExtra { get; set; }
        public string DetailTwo { get; set; }
        /// <summary>Row opens a chooser (dimension) or can be counted.</summary>
        public bool AllowEdit { get; set; }
        /// <summary>Dimension row below the item row.</summary>
        public bool IsSecondary { get; set; }
        public bool DisclosureIndicator { get; set; }
    }
}
