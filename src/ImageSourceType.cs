/*
 * Declares two image source values: SERVER is 0 and CLOUDINARY is 1.
 */
namespace TaldaTix.Models.Image;

public enum ImageSourceType
{
    SERVER,
    CLOUDINARY
}
