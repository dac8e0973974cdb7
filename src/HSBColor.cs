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

    public HSBColor(float h, float s, float b)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = 1f;
    }

    public HSBColor(Color col)
    {
        this = FromColor(col);
    }

    //Convierte un color RGB a HSB
    public static HSBColor FromColor(Color color)
    {
        float max = Math.Max(color.r, Math.Max(color.g, color.b));
        float min = Math.Min(color.r, Math.Min(color.g, color.b));
        float dif = max - min;

        // Sin diferencia entre canales es un gris: tono y saturacion 0
        HSBColor ret = new HSBColor(0f, 0f, max, color.a);

        if (max > 0)
        {
            ret.s = dif / max;
        }

        if (dif > 0)
        {
            if (max == color.r)
            {
                ret.h = (color.g - color.b) / dif;
            }
            else if (max == color.g)
            {
                ret.h = 2f + (color.b - color.r) / dif;
            }
            else
            {
                ret.h = 4f + (color.r - color.g) / dif;
            }

            ret.h /= 6f;
            if (ret.h < 0)
            {
                ret.h += 1f;
            }
        }

        return ret;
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
