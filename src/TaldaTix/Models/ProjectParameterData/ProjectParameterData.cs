using Autodesk.Revit.DB;

namespace TaldaTix.Models.ProjectParameterData
{
    /// <summary>A project parameter: its definition, binding and name.</summary>
    public class ProjectParameterData
    {
        public Definition Definition { get; set; }

        public ElementBinding Binding { get; set; }

        public string Name { get; set; }
    }
}
