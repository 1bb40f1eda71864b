namespace TaldaTix.Models.Project
{
    /// <summary>The project the model belongs to, once the server has it.</summary>
    public class ProjectModel
    {
        public string ModelId { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }

        public ProjectModel(ProjectResponseModel response)
        {
            ModelId = response.ModelId;
            Name = response.Name;
            ImageUrl = response.ImageUrl;
        }
    }
}
