/*
 * Trigger action that moves an entry's focus to match its IsActive flag, and does nothing when the
 * two already agree, which avoids redundant focus calls.
 */
using Xamarin.Forms;
using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Trigers
{
    public class EntryIsActiveEntryAction : TriggerAction<ExtendedEntryBox>
    {
        protected override void Invoke(ExtendedEntryBox sender)
        {
            if (sender.IsActive == sender.IsFocused)
            {
                return;
            }
            if (sender.IsActive)
                sender.Focus();
            else
                sender.Unfocus();
        }
    }
}
