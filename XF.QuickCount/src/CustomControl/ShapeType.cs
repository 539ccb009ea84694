/*
 * Three shape kinds available to custom controls.
 */
namespace XF.QuickCount.CustomControl
{
    public enum ShapeType
    {
        Box,
        Circle,
        CircleIndicator
    }
}
