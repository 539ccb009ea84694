/*
 * Subclasses the Xamarin.Forms TableView with an empty constructor, adding no members of its own.
 */
using Xamarin.Forms;

namespace Shell.PCL.Controls
{
    public class SideMenuTableView: TableView
    {
        public SideMenuTableView()
        {           
        }
    }
}
