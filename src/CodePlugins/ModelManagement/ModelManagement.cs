/*
 * Ensures the open Revit project carries a model ID registered with the model management service.
 * If the project information has no valid entity for the model-ID schema, the command asks the
 * user, generates an ID and registers it with the service. Only after that call succeeds does it
 * store the ID in extensible storage and save the file. If an entity exists, the command reads the
 * stored ID, checks it with the service and registers it when the check does not pass.
 */
using System.Collections.Generic;

using Autodesk.Revit.Attributes;

using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Properties;
using TaldaTix.Services.Model_Management;

using Autodesk.Revit.DB.ExtensibleStorage;

namespace TaldaTix.Tools.ModelManagement;
using Language = Localization.Language;

[Transaction(TransactionMode.Manual)]
public class ModelManagement : RevitBaseCommand
{
    public override IRevitBaseCommandResult Execute()
    {
        // The short-circuit keeps GetSchema from running when the schema is missing. The entity
        // check also catches a schema that exists in the session but holds no data on this
        // project.
        if (!SchemaBaseUtils.SchemaExist(Language.model_id) || !doc.ProjectInformation.GetEntity(SchemaBaseUtils.GetSchema(Language.model_id)).IsValid())
        {
            var bsMessage = Settings.Default.language == Language.Vietnam ? Language.start_creating_new_model_Vietnam : Language.start_creating_new_model_English;
            if (BsDialog.Confirm(bsMessage, Language.display_confirm))
            {
                var modelId = StringExtensions.RandomString(15);
                // The service is called before the transaction, so a failed call leaves the
                // project unchanged.
                if (ModelManagementService.createModelManagementById(modelId).CheckConnect(true))
                {
                    t.Start(Language._touch_in_revit);

                    var filedNames = new List<string>();
                    filedNames.Add(Language.model_id);
                    // This branch is also reached when the schema exists but the entity is
                    // invalid, so the schema is created only when it is missing.
                    if (!SchemaBaseUtils.SchemaExist(Language.model_id))
                        SchemaBaseUtils.CreateSchema(Language.model_id, Language.BIMS_display_information, filedNames);

                    var schema = SchemaBaseUtils.GetSchema(Language.model_id);
                    var data = new Dictionary<string, string>();
                    data.Add(Language.model_id, modelId);
                    SchemaBaseUtils.AddSchemaEntityToProject(schema, doc, data);
                    t.Commit();

                    // An empty PathName means the document has never been saved, so saving is
                    // skipped.
                    if (!string.IsNullOrEmpty(doc.PathName))
                        doc.Save();
                }
            }
        }
        else
        {
            var schema = SchemaBaseUtils.GetSchema(Language.model_id);
            var entity = doc.ProjectInformation.GetEntity(schema);
            var field = entity.Schema.GetField(Language.model_id);
            var modelId = entity.Get<string>(field);
            // When the service already knows this ID, the command stops here; otherwise it
            // registers the stored ID.
            if (ModelManagementService.checkIfModelManagementCreated(modelId).CheckConnect(true))
            {
                BsDialog.Show(Language.model_existed, null, BsTone.Info, null);
                return this.OkResult();
            }
            if (ModelManagementService.createModelManagementById(modelId).CheckConnect(true))
            {
                BsDialog.Show(Language.model_existed, null, BsTone.Info, null);
            }
        }
        return this.OkResult();
    }
}
