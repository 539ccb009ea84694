/*
 * Trigger action that focuses the date picker when its IsActive flag is set and unfocuses it when
 * the flag is cleared.
 */
using Xamarin.Forms;
using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Trigers
{
    public class DatePickerIsActiveAction : TriggerAction<ExtendedDatePicker>
    {
        protected override void Invoke(ExtendedDatePicker sender)
        {
            if (sender.IsActive)
            {
                sender.Focus();
            }
            else
            {
                sender.Unfocus();
            }
        }
    }
}
