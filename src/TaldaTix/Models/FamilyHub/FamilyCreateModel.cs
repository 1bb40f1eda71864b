using System.Collections.Generic;

namespace TaldaTix.Models.FamilyHub
{
    /// <summary>
    /// Thông tin gửi kèm file family khi upload lên Family Hub
    /// </summary>
    public class FamilyCreateModel
    {
        public int familyRevitVersion { get; set; }
        public int originalCategoryId { get; set; }
        public List<string> categories { get; set; }
    }
}
