/*
 * Plays a popup's entry animation. The triggering element fades in while an optional sliding
 * element starts one screen height below and slides up into place.
 */
using System.Threading.Tasks;
using System;
using Xamarin.Forms;

namespace XF.QuickCount.Trigers
{
    public class PopupTransitionEnterAction : TriggerAction<VisualElement>
    {
        private string _animationKey = Guid.NewGuid().ToString();

        public VisualElement SlidingElement { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            await TransitionIn(sender);
        }

        private async Task TransitionIn(VisualElement dimmedBody)
        {
            var height = Device.Info.PixelScreenSize.Height;

            // The fade is not awaited, so it runs alongside the slide.
            dimmedBody.FadeTo(1, 200); // 200ms fade animation

            if (SlidingElement != null)
            {
                // This line makes the slide start from below the screen.
                SlidingElement.TranslationY = height;
                await SlidingElement.TranslateTo(0, 0, 300, Easing.CubicOut); // Desired duration, 300ms
            }
        }
    }
}
