/*
 * Property bag for a new issue: creator, model, text, status, responsible users, camera viewpoint
 * and the element ids to isolate.
 */
using System.Collections.Generic;

namespace TaldaTix.Tools.ManageIssues
{
    public class ModelManagementIssueCreateModel
    {
        public string createByUserName { get; set; }
        public string createByUserId { get; set; }
        public string modelId { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public ModelManagementStatusModel status { get; set; }
        /// <summary>
        /// This is a list here, whereas ModelManagementIssueModel stores a single person-in-charge
        /// id.
        /// </summary>
        public List<string> listPersonInChargeUserIds { get; set; }
        public ModelManagementCameraModel viewport { get; set; }
        public List<int> isolateElementIds { get; set; }
    }
}
