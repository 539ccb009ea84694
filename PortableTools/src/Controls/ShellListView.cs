/*
 * ListView that hands each tapped item to ItemClickCommand, when one is set and can execute, and
 * then sets SelectedItem to null so no row stays selected.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PortableTools.Controls
{
    // ListView that runs ItemClickCommand with the tapped item and clears the selection.
    public class ShellListView : ListView
    {
        public static readonly BindableProperty ItemClickCommandProperty =
            BindableProperty.Create(nameof(ItemClickCommand), typeof(ICommand), typeof(ShellListView));

        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        public ShellListView()
        {
            ItemTapped += (sender, e) =>
            {
                if (ItemClickCommand != null && ItemClickCommand.CanExecute(e.Item))
                    ItemClickCommand.Execute(e.Item);
                // This runs even when the command is missing or refuses to execute.
                SelectedItem = null;
            };
        }
    }
}
