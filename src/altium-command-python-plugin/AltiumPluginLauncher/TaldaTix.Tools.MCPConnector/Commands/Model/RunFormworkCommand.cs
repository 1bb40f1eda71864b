/*
 * Runs the formwork tool without its dialog on the elements named in the request. After the
 * document and license checks it resolves the ids, builds a FormworkViewModel with the seven
 * listed categories enabled, and layers optional render, value-writing and per-surface settings
 * from the JSON on top. It then returns the Formwork.RunHeadless result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.Formwork.Commands;
using TaldaTix.Tools.Formwork.ViewModels;
using TaldaTix.Tools.Licensing;
using TaldaTix.Tools.MCPConnector.Commands.Base;

namespace TaldaTix.Tools.MCPConnector.Commands.Model
{
    public class RunFormworkCommand : RevitMCPCommandBase
    {
        /// <summary>
        /// Maps request surface names to property-name prefixes on FormworkFaceViewModel; the
        /// comparer ignores case, so "Top" and "top" both find FormworkTop.
        /// </summary>
        private static readonly Dictionary<string, string> FaceGroups = new(StringComparer.OrdinalIgnoreCase)
        {
            { "top", "FormworkTop" }, { "bottom", "FormworkBottom" }, { "side", "FormworkSide" },
            { "end", "FormworkEnd" }, { "void", "FormworkVoid" }, { "flatVoidVertical", "FlatVoidVertical" }, { "flatVoid", "FlatVoid" }
        };

        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            if (!IsDocumentAvailable(uiApp, out var error)) return error;
            // No element is read unless the license gate reports the license active.
            if (!LicenseGate.IsActive(k.zv.mum())) return CreateErrorResult("Formwork License required.");

            var document = uiApp.ActiveUIDocument.Document;
            var selected = TaldaTix.Tools.MCPConnector.Commands.Base.ElementIds.Read(data, document, "elementIds")
                .Select(document.GetElement).ToList();
            // An empty or missing id list is rejected here, so formwork never runs on nothing.
            if (selected.Count == 0) return CreateErrorResult("No valid elements provided.");

            var formwork = new FormworkViewModel();
            formwork.CategoryChecked.StructuralFoundationChecked = formwork.CategoryChecked.StructuralColumnChecked =
                formwork.CategoryChecked.StructuralFramingChecked = formwork.CategoryChecked.StairChecked =
                formwork.CategoryChecked.WallChecked = formwork.CategoryChecked.FloorChecked =
                formwork.CategoryChecked.GenericModelChecked = true;
            formwork.LinkModelChecked = false;

            // Only real JSON booleans override the view model default; a string such as "true" or
            // a number is silently ignored.
            if (data.TryGetProperty("renderFormwork", out var renderFormwork)
                && (renderFormwork.ValueKind == JsonValueKind.True || renderFormwork.ValueKind == JsonValueKind.False))
                formwork.RenderFormworkChecked = renderFormwork.GetBoolean();
            if (data.TryGetProperty("setValueForFormwork", out var setValue)
                && (setValue.ValueKind == JsonValueKind.True || setValue.ValueKind == JsonValueKind.False))
                formwork.SetValueForFormwork = setValue.GetBoolean();
            // A surfaces value that is not an object is ignored, leaving the face defaults in
            // place.
            if (data.TryGetProperty("surfaces", out var surfaces) && surfaces.ValueKind == JsonValueKind.Object)
            {
                var faceError = ApplySurfaceOptions(formwork.FormworkFaceChecked, surfaces);
                if (faceError != null) return CreateErrorResult(faceError);
            }
            return TaldaTix.Tools.Formwork.Commands.Formwork.RunHeadless(uiApp, formwork, selected);
        }

        /// <summary>
        /// Returns an error for the first bad entry, or null when all entries applied. For each
        /// named group, Check, Material and Finish are set true only if the array lists them; e.g.
        /// top: ["Check","material"] turns top Check and Material on and Finish off.
        /// </summary>
        private static string ApplySurfaceOptions(FormworkFaceViewModel face, JsonElement surfaces)
        {
            foreach (var surface in surfaces.EnumerateObject())
            {
                if (!FaceGroups.TryGetValue(surface.Name.ToLowerInvariant(), out string prefix))
                    return $"Unknown surface '{surface.Name}'. Available: {string.Join(", ", FaceGroups.Keys)}.";
                if (surface.Value.ValueKind != JsonValueKind.Array) return $"surfaces.{surface.Name} must be an array.";

                var values = surface.Value.EnumerateArray().Select(x => x.GetString()?.ToLowerInvariant()).ToList();
                // The null-conditional skips any built name with no matching property.
                foreach (string suffix in new[] { "Check", "Material", "Finish" })
                    typeof(FormworkFaceViewModel).GetProperty(prefix + suffix + k.zv.qrw())?.SetValue(face, values.Contains(suffix.ToLowerInvariant()));
            }
            return null;
        }
    }
}
