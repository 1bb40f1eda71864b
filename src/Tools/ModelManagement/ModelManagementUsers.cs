/*
 * Revit command that opens the user-management form for the model linked to the active project. It
 * reads a modelId from the project information's extensible-storage entity, then asks
 * ModelManagementService whether the model and its user list exist. If the user list is missing
 * and the user confirms, the current username is added first. Both paths then fetch the current
 * user and all project users and show frmManageUsers modally.
 */
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Controls;
using TaldaTix.Forms;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.Services.Model_Management;

namespace TaldaTix.Tools.ModelManagement
{
    [Transaction(TransactionMode.Manual)]
    class ModelManagementUsers : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // The command needs both the schema and a valid entity on ProjectInformation, since
            // they are where the modelId comes from. Without either, it stops with an info dialog.
            if (SchemaBaseUtils.SchemaExist("TaldaTixModelInformation") == false)
            {
                BsDialog.Show("Create project before add users!", null, BsTone.Info, null);
                return Result.Succeeded;
            }
            Schema schema = SchemaBaseUtils.GetSchema("TaldaTixModelInformation");
            Entity entity = doc.ProjectInformation.GetEntity(schema);
            if (!entity.IsValid())
            {
                BsDialog.Show("Create project before add users!", null, BsTone.Info, null);
                return Result.Succeeded;
            }
            var field = entity.Schema.GetField("modelId");
            string modelId = entity.Get<string>(field);
            // Every service result is gated by CheckConnect. A false at any step ends the command
            // at that point without opening the form.
            if (ModelManagementService.checkIfModelManagementCreated(modelId).CheckConnect(showDialog: true))
            {
                if (ModelManagementService.checkIfModelManagementUserCreated(modelId).CheckConnect(showDialog: true) == false)
                {
                    // The prompt is in English only when the language setting is exactly "en"; any
                    // other value uses the Vietnamese text.
                    if (BsDialog.Confirm(Properties.Settings.Default.language == "en" ? "Manage users on this project was not created. Do you want to create?" : "Quản lý người dùng cho dự án này chưa được tạo. Bạn có muốn tạo không?", "Manage Users"))
                    {
                        // The current username is added before the user list is read.
                        if (ModelManagementService.addUserToProject(modelId, Properties.Settings.Default.username).CheckConnect(showDialog: true))
                        {
                            var current = ModelManagementService.getCurrentUser(modelId);
                            if (current.CheckConnect(showDialog: true))
                            {
                                var userInformation = current.result;
                                var rs = ModelManagementService.getAllUserInProject(modelId);
                                if (rs.CheckConnect(showDialog: true))
                                {
                                    frmManageUsers frm = new frmManageUsers(rs.result, modelId, userInformation);
                                    frm.ShowDialog();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This is the same fetch-and-show sequence as the branch above, without the
                    // add step.
                    var current = ModelManagementService.getCurrentUser(modelId);
                    if (current.CheckConnect(showDialog: true))
                    {
                        var userInformation = current.result;
                        var rs = ModelManagementService.getAllUserInProject(modelId);
                        if (rs.CheckConnect(showDialog: true))
                        {
                            frmManageUsers frm = new frmManageUsers(rs.result, modelId, userInformation);
                            frm.ShowDialog();
                        }
                    }
                }
            }
            // Succeeded is returned even when a check or the prompt stopped the flow, so Revit
            // never treats these exits as failed or cancelled.
            return Result.Succeeded;
        }
    }

}
