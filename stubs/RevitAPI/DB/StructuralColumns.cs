// Stand-in for Autodesk Revit's API (column placement, type duplication and rotation): a placed column
// is a family instance at its point with the level parameters Revit gives it; a duplicated type copies
// its parameters; rotation turns the instance's location and orientation.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}

namespace Autodesk.Revit.DB
{
    public partial class ElementType
    {
        /// <summary>A new type of the same kind and family with this type's parameter values; the name must be new.</summary>
        public ElementType Duplicate(string name)
        {
            Document.AssertModifiable();
            if (Document.AllElements.OfType<ElementType>().Any(e => e.GetType() == GetType() && e.FamilyName == FamilyName && e.Name == name))
                throw new Exceptions.ArgumentException("The name is already in use.");
            ElementType copy = this is FamilySymbol { Family: not null } symbol
                ? new FamilySymbol(Document, symbol.Family)
                : (ElementType)Activator.CreateInstance(GetType(), Document);
            copy.Name = name;
            copy.FamilyName = FamilyName;
            copy.Category = Category;
            foreach (Parameter parameter in Parameters)
                copy.AddParameter(parameter.Definition.Name, parameter.StorageType, parameter.Value, parameter.BuiltIn, parameter.IsShared ? (Guid?)parameter.GUID : null);
            return copy;
        }
    }

    public partial class Parameter
    {
        internal object Value => value;
    }

    public partial class FamilySymbol
    {
        public bool IsActive { get; private set; }

        public void Activate() => IsActive = true;
    }

    public partial class ElementTransformUtils
    {
        /// <summary>Turns a family instance placed at a point about the vertical axis through it (the stand-in's only case).</summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            document.AssertModifiable();
            if (document.GetElement(elementId) is not FamilyInstance { Location: LocationPoint location } instance || !axis.Direction.IsAlmostEqualTo(XYZ.BasisZ))
                throw new Exceptions.ArgumentException("The stand-in rotates point-placed instances about a vertical axis only.");
            Transform rotation = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, axis.GetEndPoint(0));
            location.Point = rotation.OfPoint(location.Point);
            location.Rotation += angle;
            instance.HandOrientation = rotation.OfVector(instance.HandOrientation);
            instance.FacingOrientation = rotation.OfVector(instance.FacingOrientation);
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A column (or other instance) of the active symbol at the point on the level, with the level parameters of a column.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            document.AssertModifiable();
            if (!symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.");
            FamilyInstance instance = new FamilyInstance(document, symbol, Transform.CreateTranslation(location)) { LevelId = level.Id, Location = new LocationPoint(location) };
            instance.AddParameter("Base Level", StorageType.ElementId, level.Id, BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
            instance.AddParameter("Base Offset", StorageType.Double, 0.0, BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
            instance.AddParameter("Top Level", StorageType.ElementId, level.Id, BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
            instance.AddParameter("Top Offset", StorageType.Double, 0.0, BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM);
            return instance;
        }
    }
}
