using Xamarin.Forms;

namespace XF.QuickCount.CustomControl
{
    /// <summary>A shape (box or circle outline) drawn by the platform; used to ring an emphasized value.</summary>
    public class ShapeView : View
    {
        public ShapeType ShapeType { get; set; }

        public Color StrokeColor { get; set; }
    }
}
