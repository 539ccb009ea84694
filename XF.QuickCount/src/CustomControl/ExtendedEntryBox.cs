using Xamarin.Forms;

namespace XF.QuickCount.CustomControl
{
    /// <summary>Scan entry: IsActive (scanner ready) is bound two-way; turning it on focuses the box, off unfocuses it.</summary>
    public class ExtendedEntryBox : Entry
    {
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(ExtendedEntryBox), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) =>
            {
                var entry = (ExtendedEntryBox)b;
                if ((bool)n == entry.IsFocused) return;
                if ((bool)n) entry.Focus(); else entry.Unfocus();
            });

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
