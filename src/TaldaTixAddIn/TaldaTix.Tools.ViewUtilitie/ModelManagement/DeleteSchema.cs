/*
 * Revit command that removes the TaldaTixModelInformation extensible-storage schema, together with
 * every entity stored under it, from the active document inside one manual transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;

namespace TaldaTix.Tools.ModelManagement
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    class DeleteSchema : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            Transaction trans = new Transaction(doc, "Create DataStorage_Not Rollback");

            trans.Start("deleteschema");

            Schema schema = SchemaBaseUtils.GetSchema("TaldaTixModelInformation");
            // Erasing changes the document, so it has to run between Start and Commit; nothing is
            // kept unless Commit is reached.
            doc.EraseSchemaAndAllEntities(schema);


            trans.Commit();

            return Result.Succeeded;
        }
    }
}
