/*
 * Records tracking data for a viewer: a string-keyed map of nested long lists, the camera state
 * and a type string. The camera stores its origin, eye, up, forward and target as plain object
 * values, together with a bounding box built from two Points.
 */
using System;
using System.Collections.Generic;
using Translation.Content;

namespace TaldaTix.Models.Viralution
{
    public class ViralutionTrackingModel
    {
        /// <summary>
        /// Each key maps to a list of lists of long; the map starts empty.
        /// </summary>
        private Dictionary<string, List<List<long>>> data = new Dictionary<string, List<List<long>>>();
        private ViralutionCameraData cameraData = new ViralutionCameraData();
        private string type = Localizing.LIBRARY_TEXT_HEAD_c;

        public Dictionary<string, List<List<long>>> Data { get => data; set => data = value; }
        public ViralutionCameraData CameraData { get => cameraData; set => cameraData = value; }
        public string Type { get => type; set => type = value; }
    }

    public class ViralutionCameraData
    {
        /// <summary>
        /// These five values are typed as object, so any shape can be stored in them and all five
        /// start as null.
        /// </summary>
        private object _origin;
        private object eye;
        private object up;
        private object front;
        private object _target;
        private ViralutionBoundingBox _box = new ViralutionBoundingBox();

        public object origin { get => _origin; set => _origin = value; }
        /// <summary>
        /// The public names differ from the backing fields (eyePosition maps to eye,
        /// forwardDirection maps to front), so code that goes by field names sees different names.
        /// </summary>
        public object eyePosition { get => eye; set => eye = value; }
        public object upDirection { get => up; set => up = value; }
        public object forwardDirection { get => front; set => front = value; }
        public object target { get => _target; set => _target = value; }
        public ViralutionBoundingBox box { get => _box; set => _box = value; }
    }

    public class ViralutionBoundingBox
    {
        /// <summary>
        /// Both corners start at 0, 0, 0, so an unset box has zero size at the origin.
        /// </summary>
        private Point _min = new Point();
        private Point _max = new Point();

        public Point min { get => _min; set => _min = value; }
        public Point max { get => _max; set => _max = value; }
    }
}
