/*
 * Finds or creates an identifier for the current model, stored in an extensible-storage entity on
 * the project information, then opens the project management window with it. PreExecute does all
 * the work, and Execute only reports success. When the schema or entity is missing, PreExecute
 * writes a new random identifier inside transaction t and saves the document if it has a file
 * path.
 */
#region

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.ProjectManagement.View;

#endregion

namespace TaldaTix.Tools.ProjectManagement;

[Transaction(TransactionMode.Manual)]
public class ProjectManagement : RevitBaseCommand
{
    public override IRevitBaseCommandResult PreExecute()
    {
        string modelId = null;

        // The short-circuit means GetSchema runs here only once the schema is known to exist.
        if (!SchemaBaseUtils.SchemaExist("BS_Project_Schema") || !doc.ProjectInformation.GetEntity(SchemaBaseUtils.GetSchema("BS_Project_Schema")).IsValid())
        {
            modelId = StringExtensions.RandomString(15);
            t.Start("Create Project ID!");
            List<string> fieldNames = new()
            {
                "ModelID"
            };
            // The schema can exist while the entity is missing, so it is created only when absent.
            if (!SchemaBaseUtils.SchemaExist("BS_Project_Schema"))
                SchemaBaseUtils.CreateSchema("BS_Project_Schema", "BS_Data", fieldNames);
            var schema = SchemaBaseUtils.GetSchema("BS_Project_Schema");
            Dictionary<string, string> datafields = new()
            {
                ["ModelID"] = modelId
            };
            SchemaBaseUtils.AddSchemaEntityToProject(schema, doc, datafields);
            t.Commit();
            // A document never saved has no path, so it is not saved here.
            if (!string.IsNullOrEmpty(doc.PathName))
                doc.Save();
        }
        else
        {
            var schema = SchemaBaseUtils.GetSchema("BS_Project_Schema");

            var myEntity = doc.ProjectInformation.GetEntity(schema);

            var simpleField = myEntity.Schema.GetField("ModelID");

            modelId = myEntity.Get<string>(simpleField);
        }

        frmProjectManagementMain frmProjectManagementMain = new(doc, modelId);
        // Show is modeless, so the command returns while the window stays open.
        frmProjectManagementMain.Show();
        return this.OkResult();
    }


    public override IRevitBaseCommandResult Execute()
    {
        return this.OkResult();
    }
}
