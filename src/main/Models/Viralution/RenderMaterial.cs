/*
 * Describes a material by name, RGB colour, opacity, metalness and roughness.
 */
using System;
using Translation.Content;

namespace TaldaTix.Models.Viralution
{
    public class RenderMaterial
    {
        private string materialName = Localizing.LIBRARY_MAT_COLOR_c;
        /// <summary>
        /// With no arguments the colour is 225, 225, 225, opacity is 1, metalness is 0 and
        /// roughness is 1.
        /// </summary>
        private double r = 225;
        private double g = 225;
        private double b = 225;
        private double opacity = 1;
        private double metalness = 0;
        private double roughness = 1;

        public string Name { get => materialName; set => materialName = value; }
        public double Red { get => r; set => r = value; }
        public double Green { get => g; set => g = value; }
        public double Blue { get => b; set => b = value; }
        public double Opacity { get => opacity; set => opacity = value; }
        public double Metalness { get => metalness; set => metalness = value; }
        public double Roughness { get => roughness; set => roughness = value; }

        public RenderMaterial() { }

        public RenderMaterial(double red, double green, double blue, double transparency)
        {
            Red = red;
            Green = green;
            Blue = blue;
            // Transparency is read as a percentage and turned into an opacity from 1 down to 0,
            // rounded to two places: 30 gives 1 - 0.3 = 0.7, and 0 gives 1.
            Opacity = Math.Round(1 - (transparency / 100), 2);
        }
    }
}
