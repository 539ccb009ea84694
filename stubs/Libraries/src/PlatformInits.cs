// Stand-ins for two renderer libraries (not served by NuGet), init only: Xam.Plugins.Forms.ImageCircle
// (ImageCircleRenderer.Init) and TK.CustomMap's TKGoogleMaps.Init, which the app imports from its vendored copy
// CustomRenderers.Droid.CustomMap. No page uses a circle image or a map, so there is nothing to set up.
namespace ImageCircle.Forms.Plugin.Droid
{
    public class ImageCircleRenderer
    {
        public static void Init() { }
    }
}

namespace CustomRenderers.Droid.CustomMap
{
    public static class TKGoogleMaps
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) { }
    }
}
