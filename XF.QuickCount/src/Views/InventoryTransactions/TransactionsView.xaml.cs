/*
 * Code-behind for a shell page that loads its XAML layout and clears a list's selection as soon as
 * an item is picked.
 */
using Acr.UserDialogs;
using PortableTools.Pages;
using Xamarin.Forms;

namespace XF.QuickCount.Views.InventoryTransactions
{
    public partial class TransactionsView : ShellContentPage
    {
        public TransactionsView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var l = sender as ListView;
            // Clearing the selection lets the same item be tapped again and raise this event once
            // more.
            l.SelectedItem = null;
        }
    }
}
