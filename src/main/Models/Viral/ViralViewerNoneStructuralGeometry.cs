/*
 * A named mesh that refers to its material by an int index instead of holding a material object,
 * and lists RevitTransform placements in Instances.
 */
using TaldaTix.Models.Viralution;
using System;
using System.Collections.Generic;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class ViralViewerNoneStructuralGeometry
    {
        /// <summary>
        /// MaterialIndex defaults to 0, which is a valid first position rather than a "no material"
        /// marker.
        /// </summary>
        private int matIndex = 0;
        private List<Point> vertices = new List<Point>();
        private List<int> indices = new List<int>();
        private List<RevitTransform> instances = new List<RevitTransform>();
        /// <summary>
        /// Name starts as null, unlike the three lists, which start empty.
        /// </summary>
        private string name = null;
        public int MaterialIndex { get => matIndex; set => matIndex = value; }
        public List<Point> Vertices { get => vertices; set => vertices = value; }
        public List<int> Indices { get => indices; set => indices = value; }
        public List<RevitTransform> Instances { get => instances; set => instances = value; }
        public string Name { get => name; set => name = value; }
    }
}
