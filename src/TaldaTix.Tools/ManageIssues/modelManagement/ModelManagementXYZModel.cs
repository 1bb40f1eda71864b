/*
 * Copies a Revit XYZ point or vector into three plain doubles; a null XYZ leaves x, y and z at 0.
 */
using TaldaTix.Extensions;

namespace TaldaTix.Tools.ManageIssues
{
    public class ModelManagementXYZModel
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public ModelManagementXYZModel(Autodesk.Revit.DB.XYZ model)
        {
            if (model.IsNotNull())
            {
                x = model.X;
                y = model.Y;
                z = model.Z;
            }
        }
    }
}
