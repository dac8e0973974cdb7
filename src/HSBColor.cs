using System;
using UnityEngine;

/// <summary>
/// A colour as hue, saturation, brightness and alpha, each from 0 to 1. The colour picker moves
/// the hue; ToColor gives the RGB colour to paint with.
/// </summary>
[Serializable]
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    /// <summary>
    /// Standard HSV to RGB: the hue picks one of six sectors of the colour wheel. A hue of 1 is
    /// the same red as 0.
    /// </summary>
    public Color ToColor()
    {
        float r = b;
        float g = b;
        float bl = b;

        if (s > 0)
        {
            float h6 = h * 6f;
            int sector = (int)h6;
            float f = h6 - sector;
            float p = b * (1f - s);
            float q = b * (1f - s * f);
            float t = b * (1f - s * (1f - f));

            switch (sector % 6)
            {
                case 0:
                    r = b; g = t; bl = p;
                    break;
                case 1:
                    r = q; g = b; bl = p;
                    break;
                case 2:
                    r = p; g = b; bl = t;
                    break;
                case 3:
                    r = p; g = q; bl = b;
                    break;
                case 4:
                    r = t; g = p; bl = b;
                    break;
                default:
                    r = b; g = p; bl = q;
                    break;
            }
        }

        return new Color(r, g, bl, a);
    }
}
