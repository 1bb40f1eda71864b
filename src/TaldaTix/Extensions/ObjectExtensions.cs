/*
 * Null checks written as extension calls on any object.
 */
namespace TaldaTix.Extensions
{
    public static class ObjectExtensions
    {
        public static bool IsNotNull(this object obj) => obj != null;

        public static bool IsNull(this object obj) => obj == null;
    }
}
