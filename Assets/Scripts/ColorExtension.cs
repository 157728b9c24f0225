/*
 * Extension methods that replace one or more channels of a Color in place; the ref receiver lets
 * each method assign a new Color back to the caller's variable, since Color is a struct.
 */
using UnityEngine;

public static class ColorExtension
{
    public static void SetAlpha(this ref Color color, float value)
    {
        color = new Color( color.r, color.g, color.b, value);
    }

    public static void SetRed(this ref Color color, float value)
    {
        color = new Color(value, color.g, color.b, color.a);
    }

    public static void SetGreen(this ref Color color, float value)
    {
        color = new Color(color.r, value, color.b, color.a);
    }

    public static void SetBlue(this ref Color color, float value)
    {
        color = new Color(color.r, color.g, value, color.a);
    }

    public static void SetRGB(this ref Color color, float r, float g, float b)
    {
        color = new Color(r, g, b, color.a);
    }
}
