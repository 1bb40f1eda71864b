/*
 * Declares five tones, from Info as 0 to Confirm as 4, in listed order.
 */
namespace TaldaTix.Controls;

public enum BsTone
{
    Info,
    Ok,
    Warn,
    Danger,
    Confirm,
}
