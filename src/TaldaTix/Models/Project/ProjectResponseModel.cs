/*
 * Project fields as the server returns them; ProjectModel's constructor copies all three.
 */
namespace TaldaTix.Models.Project
{
    public class ProjectResponseModel
    {
        public string ModelId { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}
