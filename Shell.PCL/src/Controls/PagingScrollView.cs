/*
 * A Xamarin.Forms ScrollView that adds one bindable integer, PagesNumber, which defaults to 1. The
 * shown code only stores and raises change notice for this value and never uses it for layout or
 * scrolling.
 */
using Xamarin.Forms;
using static Xamarin.Forms.Device;

namespace Shell.PCL.Controls
{
    public class PagingScrollView : ScrollView
    {

        public static readonly BindableProperty PagesNumberProperty =
          BindableProperty.Create(nameof(PagesNumber), typeof(int), typeof(PagingScrollView), 1);

        public int PagesNumber
        {
            get { return (int)GetValue(PagesNumberProperty); }
            set
            {
                // Bindings and styles write through SetValue directly, so this equality check only
                // applies to code that calls the property setter.
                if (PagesNumber == value)
                    return;

                SetValue(PagesNumberProperty, value);
                OnPropertyChanged(nameof(PagesNumber));
            }
        }

        public PagingScrollView()
        {

        }

    }
}
