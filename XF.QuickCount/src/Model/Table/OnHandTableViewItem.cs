/*
 * Builds on-hand screen rows on TableViewItemExtended, with no colour bar and an empty extra line,
 * and tells whether a row sits in the on-hand section.
 */
using SOLRIFEN.Tools;
using Xamarin.Forms;

namespace XF.QuickCount.Model.Table
{
    /// <summary>Row of the on-hand screens; rows in the on-hand section are the countable ones.</summary>
    public class OnHandTableViewItem : TableViewItemExtended
    {
        /// <summary>
        /// meta becomes DetailExtra.
        /// </summary>
        public OnHandTableViewItem(string title, string subtitle, string info, string image, object origin, Aspect aspect,
            ImageSource imageSource, object tag, string section, string meta, bool allowEdit, bool emphasizeInfo = false)
            : base(title, subtitle, info, image, origin, default(Color), aspect, imageSource, tag, section, meta, "", allowEdit, emphasizeInfo)
        {
        }

        /// <summary>
        /// Compares with the translated section title, so rows must be built with the translated
        /// name.
        /// </summary>
        public bool IsOnHandSection => Section == TranslationService.Translated(Constants.Constants.OnhandSectionName);
    }
}
