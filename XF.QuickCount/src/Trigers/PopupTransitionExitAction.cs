/*
 * Plays a popup's exit animation. The triggering element fades out while an optional sliding
 * element slides down by one screen height.
 */
using System.Threading.Tasks;
using System;
using Xamarin.Forms;

namespace XF.QuickCount.Trigers
{
    public class PopupTransitionExitAction : TriggerAction<VisualElement>
    {
        public VisualElement SlidingElement { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            await TransitionOut(sender);
        }

        private async Task TransitionOut(VisualElement dimmedBody)
        {
            var height = Device.Info.PixelScreenSize.Height;

            dimmedBody.FadeTo(0, 200);

            if (SlidingElement != null)
            {
                await SlidingElement.TranslateTo(0, height, 200, Easing.CubicIn); // Shorter duration, 200ms
                // Resets the offset once the slide finishes, so the element sits at its resting
                // position afterwards.
                SlidingElement.TranslationY = 0;
            }
        }
    }
}
