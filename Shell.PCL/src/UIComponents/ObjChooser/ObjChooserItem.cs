/*
 * Holds display text, an image and an arbitrary tag object for one chooser entry.
 */
using Xamarin.Forms;

using Model.Tools;

namespace Shell.PCL.UIComponents.ObjChooser
{
    public class ObjChooserItem
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Info { get; set; }
        public Image Image { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// Depends only on ImageName, not on whether Image is set.
        /// </summary>
        public bool HasImage { get { return !Util.IsNullOrWhiteSpace(ImageName); } }
        public object TagObj { get; set; }
    }
}
