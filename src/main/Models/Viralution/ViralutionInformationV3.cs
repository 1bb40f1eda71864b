/*
 * A version-3 container whose contents are typed only as object: defs, three-level nested
 * templates, elements keyed by string, and relationships.
 */
using System;
using System.Collections.Generic;

namespace TaldaTix.Models.Viralution
{
    public class ViralutionInformationV3
    {
        /// <summary>
        /// Version starts at 3 but has a setter, so it can be changed after construction.
        /// </summary>
        private int version = 3;
        private List<object> defs = new List<object>();
        private List<List<List<object>>> templates = new List<List<List<object>>>();
        /// <summary>
        /// Dictionary keys must be unique and non-null; adding the same key twice with Add throws.
        /// </summary>
        private Dictionary<string, object> elements = new Dictionary<string, object>();
        private List<object> relationships = new List<object>();

        public int Version { get => version; set => version = value; }
        public List<object> Defs { get => defs; set => defs = value; }
        public List<List<List<object>>> Templates { get => templates; set => templates = value; }
        public Dictionary<string, object> Elements { get => elements; set => elements = value; }
        public List<object> Relationships { get => relationships; set => relationships = value; }
    }
}
