/*
 * Gives each row of a ZebraListView its own swipe actions, whose command parameter is that row's
 * data. When the cell is attached to the list, OnParentSet clones the list's right and left swipe
 * items into the cell's SwipeView. Each clone's Command is bound to the original's, and the
 * current BindingContext is written onto the clones. The BindingContextChanged handler writes it
 * again whenever the cell's data changes.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.DataTemplates{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigCellTemplate : ViewCell{
        public event EventHandler<PanUpdatedEventArgs> OnSwipe;
        public ConfigCellTemplate(){
            InitializeComponent();
            // Removing before adding keeps the handler subscribed at most once.
            SwipeView.BindingContextChanged -= SwipeView_BindingContextChanged;
            SwipeView.BindingContextChanged += SwipeView_BindingContextChanged;
        }

        void SwipeView_BindingContextChanged(object sender, System.EventArgs e)
        {
            // With a null context, the parameters already set are kept rather than cleared.
            if (SwipeView.BindingContext == null)
                return;

            if (SwipeView.RightItems?.Count > 0)
            {
                foreach (var item in SwipeView.RightItems)
                {
                    item.CommandParameter = SwipeView.BindingContext;
                }
            }

            if (SwipeView.LeftItems?.Count > 0)
            {
                foreach (var item in SwipeView.LeftItems)
                {
                    item.CommandParameter = SwipeView.BindingContext;
                }
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            var listView = Parent as XF.QuickCount.CustomControl.ZebraListView;

            // Under any other parent, the cell keeps whatever items its XAML gives the SwipeView.
            if (listView == null)
                return;

            var rightItems = listView.RightSwipeItems;
            var leftItems = listView.LeftSwipeItems;

            // Each cell gets its own copies of the list's items, so each CommandParameter stays
            // this cell's data.
            SwipeView.RightItems = Copy(rightItems);
            SwipeView.LeftItems = Copy(leftItems);

            // The cell may not have data yet, and the BindingContextChanged handler fills in the
            // parameters once it arrives.
            if (SwipeView.BindingContext == null)
                return;

            if (SwipeView.RightItems?.Count > 0)
            {
                foreach (var item in SwipeView.RightItems)
                {
                    item.CommandParameter = SwipeView.BindingContext;
                }
            }

            if (SwipeView.LeftItems?.Count > 0)
            {
                foreach (var item in SwipeView.LeftItems)
                {
                    item.CommandParameter = SwipeView.BindingContext;
                }
            }

            Console.WriteLine(listView);
        }

        // A copy whose Command follows the original item's (bound in the page XAML).
        static SwipeItems Copy(SwipeItems items)
        {
            var copy = new SwipeItems { Mode = items.Mode, SwipeBehaviorOnInvoked = items.SwipeBehaviorOnInvoked };
            // Only SwipeItem entries are cloned, so any other kind of item in the list's
            // collection is left out of the copy.
            foreach (var item in items.OfType<SwipeItem>())
            {
                var clone = new SwipeItem { Text = item.Text, BackgroundColor = item.BackgroundColor, IconImageSource = item.IconImageSource, IsVisible = item.IsVisible };
                // Because the binding's source is the original item, a later change to its Command
                // reaches this clone in every cell.
                clone.SetBinding(MenuItem.CommandProperty, new Binding(nameof(SwipeItem.Command), source: item));
                copy.Add(clone);
            }
            return copy;
        }

    }
}
