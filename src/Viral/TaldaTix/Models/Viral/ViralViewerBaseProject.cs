/*
 * A serializable project that groups viewer objects with the materials they use, both kept as
 * replaceable lists.
 */
using System;
using System.Collections.Generic;

using TaldaTix;
using TaldaTix.Models;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class ViralViewerBaseProject
    {
        private List<ViralViewerBaseObject> objects = new List<ViralViewerBaseObject>();
        public List<ViralViewerBaseObject> Objects
        {
            get { return objects; }
            set { objects = value; }
        }

        /// <summary>
        /// Starts with one default material (GUID name, opacity 1, grey 225 colour), so Materials
        /// is never empty on a fresh project unless replaced.
        /// </summary>
        private List<RenderMaterial> materials = new List<RenderMaterial>() { new RenderMaterial() };
        public List<RenderMaterial> Materials
        {
            get { return materials; }
            set { materials = value; }
        }

        public ViralViewerBaseProject()
        {

        }
    }
}
