/*
 * Sets or clears graphic overrides in the document's active view, for single elements, lists of
 * elements or whole categories. The colour overloads and the transparency-only overload all build
 * their settings in CreateOverride, which pairs the colour with the document's solid fill pattern.
 * Each call changes the view, so the caller must have a Revit transaction open.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>Colour overrides in the active view: a solid fill of the colour on surfaces and cuts, with a surface transparency.</summary>
    public static class ElementColorBaseUtils
    {
        /// <summary>
        /// The int channels are cast to byte, so they should lie in 0–255. One Color is built for
        /// the whole list.
        /// </summary>
        public static void OverideColor(Document doc, List<Element> elements, int transparency, int red, int green, int blue)
        {
            Color color = new Color((byte)red, (byte)green, (byte)blue);
            foreach (Element element in elements)
            {
                OverideColor(doc, element, transparency, color);
            }
        }

        /// <summary>Overrides the element in the active view; without a colour only its transparency changes.</summary>
        public static void OverideColor(Document doc, Element element, int transparency = 0, Color color = null)
        {
            // The new settings replace every override the element had in this view, not just the
            // colour.
            doc.ActiveView.SetElementOverrides(element.Id, CreateOverride(doc, transparency, color));
        }

        public static void ClearOverideColor(Document doc, Element element)
        {
            // Empty settings take away all of the element's overrides in the view.
            doc.ActiveView.SetElementOverrides(element.Id, new OverrideGraphicSettings());
        }

        public static void OverideCategoryColor(Document doc, ElementId categoryId, int transparency, int red, int green, int blue)
        {
            View view = doc.ActiveView;
            // Categories the view cannot override are skipped without notice, for setting and for
            // clearing alike.
            if (!view.IsCategoryOverridable(categoryId)) return;
            view.SetCategoryOverrides(categoryId, CreateOverride(doc, transparency, new Color((byte)red, (byte)green, (byte)blue)));
        }

        public static void ClearOverideCategoryColor(Document doc, ElementId categoryId)
        {
            View view = doc.ActiveView;
            if (!view.IsCategoryOverridable(categoryId)) return;
            view.SetCategoryOverrides(categoryId, new OverrideGraphicSettings());
        }

        private static OverrideGraphicSettings CreateOverride(Document doc, int transparency, Color color)
        {
            OverrideGraphicSettings settings = new OverrideGraphicSettings();
            // Transparency is set even without a colour; Revit takes a percentage, 0 to 100.
            settings.SetSurfaceTransparency(transparency);
            if (color != null)
            {
                // The pattern is looked up on every call, so the list overload runs one collector
                // per element.
                ElementId solidFillId = GetSolidFillPatternId(doc);
                settings.SetSurfaceForegroundPatternColor(color);
                settings.SetSurfaceForegroundPatternId(solidFillId);
                settings.SetCutForegroundPatternColor(color);
                settings.SetCutForegroundPatternId(solidFillId);
            }
            return settings;
        }

        private static ElementId GetSolidFillPatternId(Document doc)
        {
            // Takes the first solid fill the collector returns; if there is none, the invalid id
            // is used.
            FillPatternElement solidFill = new FilteredElementCollector(doc)
                .OfClass(typeof(FillPatternElement))
                .Cast<FillPatternElement>()
                .FirstOrDefault(a => a.GetFillPattern().IsSolidFill);
            return solidFill?.Id ?? ElementId.InvalidElementId;
        }
    }
}
