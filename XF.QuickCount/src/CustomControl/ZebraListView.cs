using System.Windows.Input;
using Xamarin.Forms;

namespace XF.QuickCount.CustomControl
{
    /// <summary>
    /// ListView that runs CellSelectedCommand with the tapped item (also with SelectionMode None) and
    /// holds the swipe items its rows show (ConfigCellTemplate reads them). A template whose root is a
    /// view, not a cell, is wrapped in a ViewCell.
    /// </summary>
    public class ZebraListView : ListView
    {
        public static readonly BindableProperty CellSelectedCommandProperty = BindableProperty.Create(nameof(CellSelectedCommand), typeof(ICommand), typeof(ZebraListView));

        DataTemplate _wrapped;

        public ZebraListView()
        {
            ItemTapped += (s, e) =>
            {
                if (CellSelectedCommand?.CanExecute(e.Item) == true)
                    CellSelectedCommand.Execute(e.Item);
            };
        }

        public ICommand CellSelectedCommand
        {
            get => (ICommand)GetValue(CellSelectedCommandProperty);
            set => SetValue(CellSelectedCommandProperty, value);
        }

        public SwipeItems LeftSwipeItems { get; } = new SwipeItems();

        public SwipeItems RightSwipeItems { get; } = new SwipeItems();

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            var template = ItemTemplate;
            if (propertyName != ItemTemplateProperty.PropertyName || template == null || template == _wrapped || template is DataTemplateSelector)
                return;
            _wrapped = new DataTemplate(() =>
            {
                var content = template.CreateContent();
                return content as Cell ?? new ViewCell { View = (View)content };
            });
            ItemTemplate = _wrapped;
        }
    }
}
