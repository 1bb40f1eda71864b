/*
 * Runs as a Revit command that deletes the extensible-storage schema identified by
 * GConst.SCHEMA_GUID, together with every entity stored under it in the active document, inside
 * one manual transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using TaldaTix.Helper.RevitUtils;

namespace TaldaTix.Tools.OVSets;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
[Journaling(JournalingMode.NoCommandData)]
internal class ResetGlobalStorageCommand : IExternalCommand
{
	public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		var doc = commandData.Application.ActiveUIDocument.Document;
		// Manual transaction mode means the command must open its own transaction, because erasing
		// a schema changes the document.
		using var tx = new Transaction(doc, "ResetGlobalStorage");
		tx.Start("Delete Global AppConfig EntityA");

		var schema = SchemaBaseUtils.GetSchema(GConst.SCHEMA_GUID);
		doc.EraseSchemaAndAllEntities(schema);

		tx.Commit();
		return Result.Succeeded;
	}
}
