/*
 * A serializable project holding materials, geometries and non-structural geometries in three
 * lists.
 */
using System;
using System.Collections.Generic;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class ViralViewerBaseProject2
    {
        private List<RenderMaterial> materials = new List<RenderMaterial>() { new RenderMaterial() };
        public List<RenderMaterial> Materials
        {
            get { return materials; }
            set { materials = value; }
        }
        /// <summary>
        /// Geometries is seeded with one default-constructed entry, while NoneStructuralGeometries
        /// starts empty; both are public fields, not properties.
        /// </summary>
        public List<ViralViewerGeometry> Geometries = new List<ViralViewerGeometry>() { new ViralViewerGeometry() };
        public List<ViralViewerNoneStructuralGeometry> NoneStructuralGeometries = new List<ViralViewerNoneStructuralGeometry>();
    }
}
