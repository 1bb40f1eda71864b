/*
 * Carries only the role flags and the user and model ids copied from a ModelManagementUserUIModel,
 * leaving out its display and identity fields such as id, userName and icon.
 */
using System.Web;

namespace TaldaTix.Tools.ModelManagement
{
	public class ModelManagementUserUpdateRoleModel
	{
		public string userId { get; set; }
		public string modelId { get; set; }
		public bool isAdmin { get; set; }
		public bool allowCreateIssue { get; set; }
		public bool allowCheckedIssue { get; set; }
		public bool allowAddUser { get; set; }
		public bool allowRemoveUser { get; set; }

		/// <summary>
		/// Values are copied once, so later edits to the source model do not reach this object.
		/// </summary>
		public ModelManagementUserUpdateRoleModel(ModelManagementUserUIModel model)
		{
			userId = model.userId;
			modelId = model.modelId;
			isAdmin = model.isAdmin;
			allowCreateIssue = model.allowCreateIssue;
			allowCheckedIssue = model.allowCheckedIssue;
			allowAddUser = model.allowAddUser;
			allowRemoveUser = model.allowRemoveUser;
		}
	}
}
