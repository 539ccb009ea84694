/*
 * A list cell that binds four labels to the item's Colli, Master, Date and Truck properties, in
 * that order.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages.CustomItems
{
    public partial class MyCustomCell : ViewCell
    {
        public MyCustomCell()
        {
            InitializeComponent();

            label1.SetBinding(Label.TextProperty, new Binding("Colli"));
            label2.SetBinding(Label.TextProperty, new Binding("Master"));
            label3.SetBinding(Label.TextProperty, new Binding("Date"));
            label4.SetBinding(Label.TextProperty, new Binding("Truck"));
        }
    }
}
