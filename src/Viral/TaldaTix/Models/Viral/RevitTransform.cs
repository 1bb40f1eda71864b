/*
 * A serializable placement record pairing a location point and an origin point with two rotation
 * values, all exposed as plain get/set properties.
 */
using System;

using TaldaTix;
using TaldaTix.Models;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class RevitTransform
    {
        /// <summary>
        /// Location starts as a new point, but Origin is left null until set, so readers must check
        /// it.
        /// </summary>
        private Models.Point location = new Models.Point();
        public Models.Point Location
        {
            get { return location; }
            set { location = value; }
        }

        private Models.Point origin;
        public Models.Point Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        private double rotationOrigin;
        public double RotationOrigin
        {
            get { return rotationOrigin; }
            set { rotationOrigin = value; }
        }

        private double rotation;
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
    }
}
