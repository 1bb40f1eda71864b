/*
 * Revit command that reads a model identifier stored in extensible storage on the project
 * information element, asks a remote model-management service whether that model and the current
 * user are registered, and opens the user-management form. If the model exists but the user is not
 * registered, the user is asked to confirm and is added through the service. After that, the same
 * current-user and all-users requests run as in the registered path before the form opens. Each
 * service response passes through CheckConnect, and a false result skips the remaining steps.
 * Every exit returns Succeeded, including the early exits taken when the schema or entity is
 * missing.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Tools.ModelManagement;
using vz = TaldaTix.Properties.Settings;

namespace m {
	[Transaction(TransactionMode.Manual)]
	internal class ha : IExternalCommand {
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
			Document doc = commandData.Application.ActiveUIDocument.Document;

			// The missing-schema and missing-entity cases show the same info dialog and return
			// Succeeded, so nothing below runs without a valid entity.
			if (!SchemaBaseUtils.SchemaExist(k.zv.lxm())) {
				TaldaTix.Controls.BsDialog.Show(k.zv.lxo(), null, TaldaTix.Controls.BsTone.Info, null);
				return Result.Succeeded;
			}

			Schema schema = SchemaBaseUtils.GetSchema(k.zv.lxm());
			Entity Proentity = ((Element)doc.ProjectInformation).GetEntity(schema);
			// The entity is invalid when the project information element holds no data for this
			// schema, which happens for a model never stored under it.
			if (!Proentity.IsValid()) {
				TaldaTix.Controls.BsDialog.Show(k.zv.lxo(), null, TaldaTix.Controls.BsTone.Info, null);
				return Result.Succeeded;
			}
			Field field = Proentity.Schema.GetField(k.zv.lxp());
			// modelId is the key for every service call that follows.
			string modelId = Proentity.Get<string>(field);

			var hasModelResponse = TaldaTix.Services.Model_Management.ModelManagementService.checkIfModelManagementCreated(modelId);
			// When hasModel is false, control falls through to return Succeeded with no further
			// dialog here.
			var hasModel = TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<object>(hasModelResponse, true, true);

			if (hasModel) {
				var hasUserResponse = TaldaTix.Services.Model_Management.ModelManagementService.checkIfModelManagementUserCreated(modelId);
				var hasUser = TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<object>(hasUserResponse, true, true);

				if (!hasUser) {
					// Picks one of two message strings by comparing the saved language setting.
					var message1 = vz.Default.language == k.zv.lsa() ? k.zv.lxr() : k.zv.lxq();
					var isAddUser = TaldaTix.Controls.BsDialog.Confirm(message1, k.zv.lxs(), null, null, false);

					if (isAddUser) {
						// Adds the username from saved settings; declining the confirmation ends
						// the command with nothing changed.
						var addUserResponse = TaldaTix.Services.Model_Management.ModelManagementService.addUserToProject(modelId, vz.Default.username);
						var isAdded = TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<object>(addUserResponse, true, true);

						if (isAdded) {
							var currentUserResponse = TaldaTix.Services.Model_Management.ModelManagementService.getCurrentUser(modelId);
							// The form needs both the current user and the full user list, so a
							// failed check on either skips it.
							if (TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<TaldaTix.Tools.ModelManagement.ModelManagementUserResponseModel>(currentUserResponse, true, true)) {
								var currentUser = currentUserResponse.result;
								var userResponse = TaldaTix.Services.Model_Management.ModelManagementService.getAllUserInProject(modelId);
								if (TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<System.Collections.Generic.List<TaldaTix.Tools.ModelManagement.ModelManagementUserResponseModel>>(userResponse, true, true)) {
									var frmManageUsers = new TaldaTix.Tools.ModelManagement.frmManageUsers(userResponse.result, modelId, currentUser);
									// The form is modal, so the command returns only after it
									// closes.
									frmManageUsers.ShowDialog();
								}
							}
						}
					}
				}
				else {
					var currentUserResponse = TaldaTix.Services.Model_Management.ModelManagementService.getCurrentUser(modelId);
					if (TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<TaldaTix.Tools.ModelManagement.ModelManagementUserResponseModel>(currentUserResponse, true, true)) {
						var currentUser = currentUserResponse.result;
						var userResponse = TaldaTix.Services.Model_Management.ModelManagementService.getAllUserInProject(modelId);
						if (TaldaTix.HTTP_Services.Extensions.HttpResponseExtension.CheckConnect<System.Collections.Generic.List<TaldaTix.Tools.ModelManagement.ModelManagementUserResponseModel>>(userResponse, true, true)) {
							var frmManageUsers = new TaldaTix.Tools.ModelManagement.frmManageUsers(userResponse.result, modelId, currentUser);
							frmManageUsers.ShowDialog();
						}
					}
				}
			}
			return Result.Succeeded;
		}
	}
}
