/*
 * Top-level model holding a list of materials and a list of elements, both empty at construction.
 */
using System.Collections.Generic;

namespace TaldaTix.Models.Viralution
{
    public class ViralutionStandaloneModel
    {
        private List<RenderMaterial> materials = new List<RenderMaterial>();
        private List<ViralutionElement> elements = new List<ViralutionElement>();

        public List<RenderMaterial> Materials { get => materials; set => materials = value; }
        public List<ViralutionElement> Elements { get => elements; set => elements = value; }
    }
}
