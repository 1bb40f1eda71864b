/*
 * One renderable mesh: a flat list of vertices, a flat list of int indices and the material object
 * it is drawn with.
 */
using TaldaTix.Models.Viralution;
using System;
using System.Collections.Generic;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class ViralViewerGeometry
    {
        /// <summary>
        /// Every new instance gets its own default RenderMaterial, so Material is never null unless
        /// set to null.
        /// </summary>
        private RenderMaterial mat = new RenderMaterial();
        private List<Point> vertices = new List<Point>();
        private List<int> indices = new List<int>();
        public RenderMaterial Material { get => mat; set => mat = value; }
        public List<Point> Vertices { get => vertices; set => vertices = value; }
        public List<int> Indices { get => indices; set => indices = value; }
    }
}
