/*
 * Two entry types, wish list and errors, pinned to values zero and one.
 */
namespace TaldaTix.Tools.WishListErrors
{
    public enum WishListErrorsType
    {
        WISH_LIST = 0,
        ERRORS = 1
    }
}
