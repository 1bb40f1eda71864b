using System;
using System.Collections.Generic;

namespace TaldaTix.Models.FamilyHub
{
    /// <summary>
    /// Một family trên Family Hub, như máy chủ trả về
    /// </summary>
    public class FamilyModel
    {
        public string id { get; set; }
        public string familyFileNameWithoutExtension { get; set; }
        public List<string> categories { get; set; }
        public DateTime creationDate { get; set; }
        public int downloadCount { get; set; }
    }
}
