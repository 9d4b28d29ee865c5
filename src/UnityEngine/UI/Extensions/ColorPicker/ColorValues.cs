/*
 * Names seven color-picker channels: the RGBA components plus hue, saturation and value.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
