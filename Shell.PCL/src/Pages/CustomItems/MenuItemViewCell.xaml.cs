/*
 * A list cell for one menu entry that shows a label and an image; tapping it hands its bound
 * HomeMenuItem to the host page's Selected method.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Model.Types;

namespace Shell.PCL.Pages.CustomItems
{
    public partial class MenuItemViewCell : ViewCell
    {
        private MyMasterDetailPage host;
        private Label label;
        private string path;
        private Image myImage;

        public string Text
        {
            get => label.Text;
            set
            {
                // Compares against the label's current text, so assigning the same string raises
                // no change notification.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                label.Text = value;

                OnPropertyChanged(nameof(Text));
            }
        }

        public MyMasterDetailPage Host
        {
            get => host;
            set
            {
                if (object.Equals(host, value))
                {
                    return;
                }

                host = value;

                OnPropertyChanged(nameof(Host));
            }
        }

        public string ImagePath
        {
            get => path;
            set
            {
                if (string.Equals(path, value, StringComparison.Ordinal))
                {
                    return;
                }

                path = value;

                OnPropertyChanged(nameof(ImagePath));

                // The string becomes an ImageSource through its implicit conversion, after
                // listeners have been notified.
                myImage.Source = ImagePath;
            }
        }

        public HomeMenuItem TagObj => (HomeMenuItem)BindingContext;

        public MenuItemViewCell()
        {
            InitializeComponent();
        }

        protected override void OnTapped()
        {
            base.OnTapped();
            // Host has no default value, so it must be assigned before the cell is tapped; the
            // item passed is the cell's BindingContext cast to HomeMenuItem.
            Host.Selected(TagObj);
        }
    }
}
