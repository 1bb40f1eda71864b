/*
 * A serializable material record holding a name, opacity, metalness, roughness and three colour
 * channels, each with a default so a bare instance is already usable. Constructors either take the
 * defaults or override the colour and, optionally, derive opacity from a transparency percentage.
 */
using System;

using TaldaTix;
using TaldaTix.Models;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class RenderMaterial
    {
        /// <summary>
        /// Every instance gets a fresh GUID string here, so two materials never share a default
        /// name unless one is assigned.
        /// </summary>
        private string name = Guid.NewGuid().ToString();
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private double opacity = 1;
        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        private double metalness = 0.0;
        public double Metalness
        {
            get { return metalness; }
            set { metalness = value; }
        }

        private double roughness = 1.0;
        public double Roughness
        {
            get { return roughness; }
            set { roughness = value; }
        }

        /// <summary>
        /// Colour channels default to 225 each, giving a light grey when no colour is passed.
        /// </summary>
        private double red = 225;
        public double Red
        {
            get { return red; }
            set { red = value; }
        }

        private double green = 225;
        public double Green
        {
            get { return green; }
            set { green = value; }
        }

        private double blue = 225;
        public double Blue
        {
            get { return blue; }
            set { blue = value; }
        }

        /// <summary>
        /// Sets Name to a second new GUID, replacing the one from the field initializer; the colour
        /// constructors keep the initializer's GUID.
        /// </summary>
        public RenderMaterial()
        {
            this.Name = Guid.NewGuid().ToString();
        }

        public RenderMaterial(double red, double green, double blue)
        {
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
        }

        public RenderMaterial(double red, double green, double blue, double transparency)
        {
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
            // Transparency is read as a percentage and turned into opacity rounded to two places,
            // e.g. 25 gives 1 - 0.25 = 0.75, and 0 gives 1.
            this.Opacity = Math.Round(1.0 - transparency / 100.0, 2);
        }
    }
}
