/*
 * Carries the one field read from an image upload reply: the hosted image's URL.
 */
namespace TaldaTix.Models.Image;

public class ImageResponseModel
{
    public string CloudinaryUrl { get; set; }
}
