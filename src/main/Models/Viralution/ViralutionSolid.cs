/*
 * Mesh data for one solid, namely vertices, int indices and a material index.
 */
using System.Collections.Generic;
using Translation.Content;

namespace TaldaTix.Models.Viralution
{
    public class ViralutionSolid
    {
        /// <summary>
        /// The index starts at 0 and is not checked against any list in this code.
        /// </summary>
        private int matIndex = 0;
        private List<Point> vertices = new List<Point>();
        private List<int> indices = new List<int>();

        public List<Point> Vertices { get => vertices; set => vertices = value; }
        public List<int> Indices { get => indices; set => indices = value; }
        public int MaterialIndex { get => matIndex; set => matIndex = value; }
    }
}
