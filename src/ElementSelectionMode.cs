/*
 * Declares four selection modes, from Pick as 0 to Selected as 3.
 */
namespace TaldaTix.Helper.RevitUtils;

public enum ElementSelectionMode
{
    Pick,
    Rectangle,
    ActiveView,
    Selected
}
