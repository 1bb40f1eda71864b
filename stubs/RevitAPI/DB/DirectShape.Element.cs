// Stand-in for Revit's API (DirectShape.CreateElement): a direct shape of the category, with no type.
namespace Autodesk.Revit.DB
{
    public partial class DirectShape
    {
        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            document.AssertModifiable();
            DirectShape shape = new DirectShape(document) { Category = document.GetCategory((BuiltInCategory)categoryId.Value) };
            document.ParameterBindings.Apply(shape);
            return shape;
        }
    }
}
