/*
 * Converts colours between RGB and an HSV form. The Color overload scales channels to 0–255 before
 * converting. Saturation and value are returned in 0–1, and hue is in degrees.
 */
using UnityEngine;

public static class HSVUtil {

    public static HsvColor ConvertRgbToHsv(Color color) {
        return ConvertRgbToHsv ((int) (color.r * 255f), (int) (color.g * 255f), (int) (color.b * 255f));
    }

    public static HsvColor ConvertRgbToHsv(double r, double b, double g) {
        double max, min, delta;
        double h = 0;
        min = System.Math.Min(System.Math.Min(r, g), b);

        double s;
        double v = System.Math.Max(System.Math.Max(r, g), b);
        max = v - min;
        if (v == 0.0) {
            s = 0;
        }
        else {
            s = max / v;
        }
        // A grey or black input has no hue, so h is set to 360, which becomes H = 0 after the
        // final subtraction.
        if (s == 0) {
            h = 360;
        } else {
            // Worked case: ConvertRgbToHsv(255, 0, 0) gives min 0, v 255, range 255 and s 1. Since
            // r equals v, h = 0, which becomes 360 after the wrap and then H = 0, with V = 1.
            if (r == v)
                h = (g - b) / max;
            else if (g == v)
                h = 2 + (b - r) / max;
            else if (b == v)
                h = 4 + (r - g) / max;

            h *= 60;
            if (h <= 0.0)
                h += 360;
        }

        return new HsvColor() { H = 360 - h, S = s, V = v / 255};
    }

    public static Color ConvertHsvToRgb(double h, double s, double v, float alpha) {
        double r = 0, g = 0, b = 0;
        if (s == 0) {
            r = v;
            g = v;
            b = v;
        } else {
            // The hue is scaled into one of six 60-degree sectors.
            if (h == 360)
                h = 0;
            else
                h = h / 60;

            // The integer part selects the sector, and f is the position within it; for example h
            // = 90 gives i = 1 and f = 0.5.
            int i = (int)h;
            double f = h - i;

            // For h = 90, s = 1 and v = 1, these give m = 0, n = 0.5 and k = 0.5, so case 1 yields
            // r = 0.5, g = 1 and b = 0.
            double m = v * (1 - s);
            double n = v * (1 - s * f);
            double k = v * (1 - s * (1 - f));

            switch (i){
            case 0:
                r = v;
                g = k;
                b = m;
                break;
            case 1:
                r = n;
                g = v;
                b = m;
                break;
            case 2:
                r = m;
                g = v;
                b = k;
                break;
            case 3:
                r = m;
                g = n;
                b = v;
                break;
            case 4:
                r = k;
                g = m;
                b = v;
                break;
            default:
                r = v;
                g = m;
                b = n;
                break;
            }
        }
        return new Color ((float)r, (float)g, (float)b, alpha);
    }
}
