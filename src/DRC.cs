/*
 * Declares six color modes, numbered 0 through 5 in listed order.
 */
namespace TaldaTix.Models;

public enum ColorMode
{
    Random,
    Gradient,
    HeatMap,
    Pastel,
    Vibrant,
    Monochrome
}
