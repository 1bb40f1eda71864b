/*
 * Render request body: the prompt, a type and the input image as Base64 text.
 */
namespace TaldaTix.Models.Render
{
    public class RenderPostModel
    {
        public string Prompt { get; set; }
        public string InputImageBase64 { get; set; }
        public string Type { get; set; }
    }
}
