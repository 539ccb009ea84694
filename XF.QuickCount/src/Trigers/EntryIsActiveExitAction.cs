/*
 * Trigger action that unfocuses the entry whenever its IsActive flag and its focus state differ,
 * whichever of the two is set.
 */
using Xamarin.Forms;
using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Trigers
{
    public class EntryIsActiveExitAction : TriggerAction<ExtendedEntryBox>
    {
        protected override void Invoke(ExtendedEntryBox sender)
        {
            if (sender.IsActive == sender.IsFocused)
            {
                return;
            }
            sender.Unfocus();
        }
    }
}
