/*
 * Clears the shape image of each selected rebar that has the image parameter, then deletes those
 * images that no rebar in the model still references. Execute checks for a selection, and for
 * rebar within it, before opening the command's transaction. It gathers the distinct image ids
 * while clearing the parameter. Only after all the clearing does it scan the whole model for
 * images still in use, so the bars just cleared no longer count as users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTix.Extensions;

namespace TaldaTix.Tools.DeleteRebarImage
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class DeleteRebarImage : Models.RevitCommand.RevitBaseCommand
    {
        public override Models.RevitCommand.IRevitBaseCommandResult Execute()
        {
            var selection = uiDoc.Selection.GetElementIds();

            // An empty selection fails at once, before any transaction starts.
            if (!selection.Any())
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_REBAR_BEFORE_RUN);

            // The collector is limited to the selected ids, so only selected rebar are changed.
            var rebar_list = new Autodesk.Revit.DB.FilteredElementCollector(doc, selection)
                .OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Rebar)
                .ToElements()
                .OfType<Autodesk.Revit.DB.Structure.Rebar>()
                .ToList();

            // A selection holding no rebar gives the same error as no selection at all.
            if (!rebar_list.Any())
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_REBAR_BEFORE_RUN);

            // The transaction starts only after both checks, so the early error returns leave none
            // open.
            t.Start("Delete rebar image");
            var imageIds = new List<Autodesk.Revit.DB.ElementId>();
            foreach (var rebar in rebar_list)
            {
                var parameter = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_SHAPE_IMAGE);
                if (!parameter.IsNotNull())
                    continue;
                var imageId = parameter.AsElementId();
                // InvalidElementId means the bar shows no image. Contains keeps an image once when
                // several selected bars share it.
                if (imageId != Autodesk.Revit.DB.ElementId.InvalidElementId && !imageIds.Contains(imageId))
                    imageIds.Add(imageId);
                // Clearing happens before the model scan below, in the same transaction, so this
                // bar no longer counts as using the image.
                parameter.Set(Autodesk.Revit.DB.ElementId.InvalidElementId);
            }

            // Xóa các hình ảnh không còn thép nào dùng
            var usedImageIds = new Autodesk.Revit.DB.FilteredElementCollector(doc)
                .OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Rebar)
                .WhereElementIsNotElementType()
                .ToElements()
                .Select(a => a.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_SHAPE_IMAGE))
                .Where(a => a.IsNotNull())
                .Select(a => a.AsElementId())
                .ToList();
            // An image still shown by any other bar is kept. For example, if two bars share an
            // image and only one was selected, the other still uses it, so the image stays.
            foreach (var imageId in imageIds)
            {
                // The ImageType check leaves alone any id that no longer resolves to an image.
                if (!usedImageIds.Contains(imageId) && doc.GetElement(imageId) is Autodesk.Revit.DB.ImageType)
                    doc.Delete(imageId);
            }
            t.Commit();

            return this.OkResult();
        }
    }
}
