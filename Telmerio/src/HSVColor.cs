/*
 * Holds a colour as hue in degrees, saturation and value, and converts it to and from a Unity
 * Color through the nested ColorConverter. fromRGB fills h, s and v from a Color. toRGB sends the
 * channels through bytes, so each one comes back as a multiple of 1/255.
 */
using System;
using UnityEngine;

/// <summary>
/// 色クラス（HSV）
/// </summary>
public class HSVColor
{

    /// <summary>
    /// 色相
    /// </summary>
    public float h = 0;
    /// <summary>
    /// 彩度
    /// </summary>
    public float s = 0;
    /// <summary>
    /// 明度
    /// </summary>
    public float v = 0;

    public HSVColor()
    {
    }

    /// <summary>
    /// RGBから生成
    /// </summary>
    /// <param name="color"></param>
    public HSVColor(Color color)
    {
        fromRGB(color);
    }

    /// <summary>
    /// 色計算用クラス
    /// </summary>
    class ColorConverter
    {
        /// <summary>
        /// 3値の最小値
        /// </summary>
        private static float Min(float a, float b, float c)
        {
            if (a <= b && a <= c) return a;
            if (b <= a && b <= c) return b;
            return c;
        }

        /// <summary>
        /// 3値の最大値
        /// </summary>
        private static float Max(float a, float b, float c)
        {
            if (a >= b && a >= c) return a;
            if (b >= a && b >= c) return b;
            return c;
        }

        /// <summary>
        /// RGB値→HSV値
        /// </summary>
        public static void RGBtoHSV(ref HSVColor hsv, Color rgb)
        {
            RGBtoHSV(ref hsv.h, ref hsv.s, ref hsv.v, rgb);
        }

        /// <summary>
        /// RGB値→HSV値
        /// </summary>
        public static void RGBtoHSV(ref float H, ref float S, ref float V, Color rgb)
        {
            // Scaling to 0–255 here is undone at once by RGBtoHSVCore, which divides by 255 again
            // and so works on the original 0–1 values.
            RGBtoHSVCore(ref H, ref S, ref V, rgb.r * 255f, rgb.g * 255f, rgb.b * 255f);
        }

        /// <summary>
        /// RGB値→HSV値
        /// </summary>
        private static void RGBtoHSVCore(ref float H, ref float S, ref float V, float inR, float inG, float inB)
        {
            float fR = inR / 255;
            float fG = inG / 255;
            float fB = inB / 255;
            float fMax = Max(fR, fG, fB);
            float fMin = Min(fR, fG, fB);

            // For black only S and V are set, so H keeps whatever value it held before.
            if (fMax == 0) // 0 除算防止
            {
                S = 0;
                V = 0;
                return;
            }

            // Example: (r,g,b) = (1, 0, 0.5) gives fMax 1, fMin 0, fDelta 1, V 1 and S 1; red is
            // the maximum, so H = 60 × (0 − 0.5) / 1 = −30, which the wrap below turns into 330.
            float fDelta = fMax - fMin;
            V = fMax;
            S = fDelta / fMax;
            // Each branch measures hue from the start of the dominant channel's sector: red at 0,
            // green at 120, blue at 240; ties go to red, then green.
            if (fR == fMax)
            {
                H = 60 * (fG - fB) / fDelta;
            }
            else if (fG == fMax)
            {
                H = 60 * (fB - fR) / fDelta + 120;
            }
            else
            {
                H = 60 * (fR - fG) / fDelta + 240;
            }

            if (H < 0)
                H += 360;
        }

        /// <summary>
        /// HSV値→RGB値
        /// </summary>
        public static void HSVtoRGB(ref Color rgb, HSVColor hsv)
        {
            HSVtoRGB(ref rgb, hsv.h, hsv.s, hsv.v);
        }

        /// <summary>
        /// HSV値→RGB値
        /// </summary>
        public static void HSVtoRGB(ref Color rgb, float h, float s, float v)
        {
            Byte r = (Byte)(rgb.r * 255f);
            Byte g = (Byte)(rgb.g * 255f);
            Byte b = (Byte)(rgb.b * 255f);
            HSVtoRGBCore(ref r, ref g, ref b, h, s, v);

            rgb.r = r / 255f;
            rgb.g = g / 255f;
            rgb.b = b / 255f;
        }

        /// <summary>
        /// HSV値→RGB値
        /// </summary>
        public static void HSVtoRGBCore(ref Byte outR, ref Byte outG, ref Byte outB, float H, float S, float V)
        {
            // Zero saturation is a grey with no hue, so all channels take V; V 0.5 gives 127 for
            // each.
            if (S == 0)
            {
                Byte val = (Byte)(V * 255);
                outR = val;
                outG = val;
                outB = val;
                return;
            }

            int i;
            float f, p, q, t;
            // Brings H into 0 to 360 so the sector and the fraction below agree.
            H %= 360;
            if (H < 0) H += 360;
            // A tiny negative H plus 360 can round to exactly 360 in float; resetting it to 0
            // keeps the sector number below 6.
            if (H >= 360) H = 0;
            i = (int)(H / 60) % 6;
            // H is wrapped above, so the sector number is never negative here.
            if (i < 0) i *= -1;

            // f is the position inside the 60-degree sector, and p, q and t are the lowest,
            // falling and rising channel levels.
            f = H / 60 - i; p = V * (1 - S); q = V * (1 - f * S); t = V * (1 - (1 - f) * S);
            V *= 255;
            p *= 255;
            q *= 255;
            t *= 255;

            // Clamping keeps the Byte casts below within range.
            if (V > 255) V = 255;
            if (t > 255) t = 255;
            if (p > 255) p = 255;
            if (q > 255) q = 255;


            // Example: H 330, S 1, V 1 gives sector 5 and f 0.5, so p 0, q 127.5 and V 255; the
            // default case yields R 255, G 0, B 127, since the cast drops the fraction.
            switch (i)
            {
                case 0: outR = (Byte)V; outG = (Byte)t; outB = (Byte)p; break;
                case 1: outR = (Byte)q; outG = (Byte)V; outB = (Byte)p; break;
                case 2: outR = (Byte)p; outG = (Byte)V; outB = (Byte)t; break;
                case 3: outR = (Byte)p; outG = (Byte)q; outB = (Byte)V; break;
                case 4: outR = (Byte)t; outG = (Byte)p; outB = (Byte)V; break;
                default: outR = (Byte)V; outG = (Byte)p; outB = (Byte)q; break;
            }
        }
    }

    /// <summary>
    /// RGBからHSVに変換
    /// </summary>
    /// <param name="rgb"></param>
    public void fromRGB(Color rgb)
    {
        HSVColor.ColorConverter.RGBtoHSV(ref h, ref s, ref v, rgb);
    }

    /// <summary>
    /// HSVからRGBに変換
    /// </summary>
    /// <returns>Color</returns>
    public Color toRGB()
    {
        // Fields the conversion does not set keep the new Color() defaults, so alpha is 0.
        Color rgb = new Color();
        HSVColor.ColorConverter.HSVtoRGB(ref rgb, h, s, v);
        return rgb;
    }
}
