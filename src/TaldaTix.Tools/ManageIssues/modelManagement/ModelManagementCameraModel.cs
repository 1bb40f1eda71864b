/*
 * Copies a Revit camera (scale, eye position, up and forward vectors) into a plain model of
 * numeric properties, converting each vector through ModelManagementXYZModel.
 */
using TaldaTix.Extensions;

namespace TaldaTix.Tools.ManageIssues
{
    public class ModelManagementCameraModel
    {
        public double scale { get; set; }
        public ModelManagementXYZModel eyePosition { get; set; }
        public ModelManagementXYZModel upDirection { get; set; }
        public ModelManagementXYZModel forwardDirection { get; set; }

        public ModelManagementCameraModel(RevitCameraModel model)
        {
            // A null camera leaves scale at 0 and all three vectors null.
            if (model.IsNotNull())
            {
                scale = model.Scale;
                eyePosition = new ModelManagementXYZModel(model.EyePosition);
                upDirection = new ModelManagementXYZModel(model.UpDirection);
                forwardDirection = new ModelManagementXYZModel(model.ForwardDirection);
            }
        }
    }
}
