/*
 * A list cell whose view is an empty relative layout, coloured by the item's BackgroundColor.
 */
using Xamarin.Forms;

namespace Shell.PCL.Helpers
{
    public class MyCell : ViewCell
    {
        public MyCell()
        {
            var l = new RelativeLayout();
            l.SetBinding(RelativeLayout.BackgroundColorProperty,new Binding("BackgroundColor"));
            View = l;
        }
    }
}
