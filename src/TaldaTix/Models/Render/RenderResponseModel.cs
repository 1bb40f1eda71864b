/*
 * Render reply fields: the prompt, the type and the resulting image as text.
 */
namespace TaldaTix.Models.Render
{
    public class RenderResponseModel
    {
        public string Prompt { get; set; }
        public string Type { get; set; }
        public string Image { get; set; }
    }
}
