/*
 * Turns the plain camera model back into a Revit camera, rebuilding each x, y, z triple as a Revit
 * XYZ.
 */
using Autodesk.Revit.DB;
using TaldaTix.Extensions;

namespace TaldaTix.Tools.ManageIssues
{
    public class RevitCameraModel
    {
        public double Scale { get; set; }
        public XYZ EyePosition { get; set; }
        public XYZ UpDirection { get; set; }
        public XYZ ForwardDirection { get; set; }

        public RevitCameraModel()
        {

        }

        public RevitCameraModel(ModelManagementCameraModel model)
        {
            // A null model leaves Scale at 0 and the vectors null; otherwise all three vector
            // properties must be non-null, as each is read directly.
            if (model.IsNotNull())
            {
                Scale = model.scale;
                EyePosition = new XYZ(model.eyePosition.x, model.eyePosition.y, model.eyePosition.z);
                UpDirection = new XYZ(model.upDirection.x, model.upDirection.y, model.upDirection.z);
                ForwardDirection = new XYZ(model.forwardDirection.x, model.forwardDirection.y, model.forwardDirection.z);
            }
        }
    }
}
