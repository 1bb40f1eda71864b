/*
 * Collects formwork and original areas per element for a run, converting each from square feet to
 * square metres rounded to three decimals.
 */
using System.Collections.Generic;

namespace TaldaTix.Tools.Formwork.Commands;

public class FormworkRunSummary
{
    /// <summary>
    /// Square metres per square foot (0.3048 squared), so 100 sq ft becomes 9.290 m2.
    /// </summary>
    private const double SqftToM2 = 0.09290304;

    private readonly List<FormworkElementArea> elements = new();

    /// <summary>
    /// Returns the live list itself, so items added to it directly skip the conversion done in Add.
    /// </summary>
    public List<FormworkElementArea> Elements => elements;

    public void Add(Autodesk.Revit.DB.Element element, Models.FormworkIntersectResultModel areas)
    {
        elements.Add(new FormworkElementArea
        {
            ElementId = element.Id.ToString(),
            Category = element.Category?.Name,
            FormworkAreaM2 = System.Math.Round(areas.FormworkArea * SqftToM2, 3),
            OriginalAreaM2 = System.Math.Round(areas.OriginalArea * SqftToM2, 3)
        });
    }
}

public class FormworkElementArea
{
    public string? ElementId { get; set; }
    public string? Category { get; set; }
    public double FormworkAreaM2 { get; set; }
    public double OriginalAreaM2 { get; set; }
}
