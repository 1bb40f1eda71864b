using Autodesk.Revit.DB;

namespace TaldaTix.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>The id as the int the older code compares with (BuiltInCategory and the like).</summary>
        public static int IntValue(this ElementId id) => (int)id.Value;
    }
}
