using Xamarin.Forms;

namespace XF.QuickCount.CustomControl
{
    /// <summary>DatePicker with a two-way IsActive flag (DatePickerIsActiveAction focuses it by this flag).</summary>
    public class ExtendedDatePicker : DatePicker
    {
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(ExtendedDatePicker), false, BindingMode.TwoWay);

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
