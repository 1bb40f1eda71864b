/*
 * Makes count colours for a colour mode, one per group in order. Gradient, HeatMap and Monochrome
 * follow the group's position t, from 0 to 1; Vibrant steps the hue evenly round the circle;
 * Pastel and the default branch draw from one shared Random. The HSV modes go through FromHsv,
 * which takes a hue in degrees with saturation and value from 0 to 1 and returns RGB bytes. A
 * count of zero or less gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace TaldaTix.Models
{
    /// <summary>
    /// Makes the colours of a colour mode for a number of groups.
    /// </summary>
    public static class ColorModeGenerator
    {
        private static readonly Random random = new Random();

        public static List<System.Windows.Media.Color> GenerateColors(ColorMode mode, int count)
        {
            var colors = new List<System.Windows.Media.Color>();
            for (int i = 0; i < count; i++)
            {
                // position of the group in the range, 0 for the first and 1 for the last
                double t = count > 1 ? (double)i / (count - 1) : 0;
                switch (mode)
                {
                    case ColorMode.Gradient:
                        // Red rises and blue falls with t, while green stays at 80; with 3 groups
                        // t is 0, 0.5 and 1, giving (0,80,255), (127,80,127) and (255,80,0).
                        colors.Add(System.Windows.Media.Color.FromRgb((byte)(255 * t), 80, (byte)(255 * (1 - t))));
                        break;
                    case ColorMode.HeatMap:
                        // Hue goes from 240 (blue) for the first group down to 0 (red) for the
                        // last.
                        colors.Add(FromHsv(240 * (1 - t), 1, 1));
                        break;
                    case ColorMode.Pastel:
                        colors.Add(FromHsv(random.Next(360), 0.35, 0.95));
                        break;
                    case ColorMode.Vibrant:
                        // Dividing by count, not count-1, keeps the last hue short of 360, so the
                        // first and last groups don't both come out red; with 4 groups the hues
                        // are 0, 90, 180 and 270.
                        colors.Add(FromHsv(360.0 * i / Math.Max(count, 1), 0.9, 0.95));
                        break;
                    case ColorMode.Monochrome:
                        // Grey runs from 40 to 220, so no group is pure black or pure white.
                        byte grey = (byte)(40 + 180 * t);
                        colors.Add(System.Windows.Media.Color.FromRgb(grey, grey, grey));
                        break;
                    default:
                        colors.Add(System.Windows.Media.Color.FromRgb((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256)));
                        break;
                }
            }
            return colors;
        }

        private static System.Windows.Media.Color FromHsv(double hue, double saturation, double value)
        {
            double c = value * saturation;
            // x is the middle channel, and hue / 60 % 2 places the hue within its 60° sector: for
            // hue 90 with saturation and value 1, c = 1, x = 1 − |1.5 − 1| = 0.5 and m = 0, so the
            // sector below 120 gives (0.5, 1, 0).
            double x = c * (1 - Math.Abs(hue / 60 % 2 - 1));
            double m = value - c;
            (double r, double g, double b) = (hue % 360) switch
            {
                < 60 => (c, x, 0d),
                < 120 => (x, c, 0d),
                < 180 => (0d, c, x),
                < 240 => (0d, x, c),
                < 300 => (x, 0d, c),
                _ => (c, 0d, x)
            };
            // Adding m lifts every channel to the value's floor, and the byte cast truncates, so
            // the hue-90 example gives (127, 255, 0).
            return System.Windows.Media.Color.FromRgb((byte)((r + m) * 255), (byte)((g + m) * 255), (byte)((b + m) * 255));
        }
    }
}
