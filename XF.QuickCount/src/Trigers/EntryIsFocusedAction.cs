/*
 * Trigger action that copies the entry's focus state into IsActive when the two differ, the
 * opposite direction to the IsActive actions.
 */
using Xamarin.Forms;
using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Trigers
{
    public class EntryIsFocusedAction : TriggerAction<ExtendedEntryBox>
    {
        protected override void Invoke(ExtendedEntryBox sender)
        {
            if (sender.IsActive == sender.IsFocused)
            {
                return;
            }
            sender.IsActive = sender.IsFocused;
        }
    }
}
