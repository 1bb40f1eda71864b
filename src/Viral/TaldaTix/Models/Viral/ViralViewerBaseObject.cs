/*
 * A serializable named object whose display geometry is a list of meshes, starting empty and with
 * a GUID string as its name.
 */
using System;
using System.Collections.Generic;

using TaldaTix;
using TaldaTix.Models;

namespace TaldaTix.Models.Viral
{
    [Serializable]
    public class ViralViewerBaseObject
    {
        private string name = Guid.NewGuid().ToString();
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Starts as an empty list so items can be added at once; the setter accepts any list,
        /// including null.
        /// </summary>
        private List<Mesh> displayValue = new List<Mesh>();
        public List<Mesh> DisplayValue
        {
            get { return displayValue; }
            set { displayValue = value; }
        }

        public ViralViewerBaseObject()
        {

        }
    }
}
