/*
 * An element with an id, the solids that make up its geometry and the RevitTransform placements
 * listed for it.
 */
using System.Collections.Generic;
using Translation.Content;

namespace TaldaTix.Models.Viralution
{
    public class ViralutionElement
    {
        private string id = Localizing.LIBRARY_ELEMENT_BLOCK_ID_c;
        /// <summary>
        /// Both lists start empty and non-null.
        /// </summary>
        private List<ViralutionSolid> solids = new List<ViralutionSolid>();
        private List<RevitTransform> instances = new List<RevitTransform>();

        public string Id { get => id; set => id = value; }
        public List<ViralutionSolid> Solids { get => solids; set => solids = value; }
        public List<RevitTransform> Instances { get => instances; set => instances = value; }
    }
}
