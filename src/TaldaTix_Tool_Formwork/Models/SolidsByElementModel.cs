/*
 * Pairs a Revit element with the list of solids taken from it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace TaldaTix.Tools.Formwork.Models;

public class SolidsByElementModel
{
    public List<Solid> Solids { get; set; }
    public Element Element { get; set; }
}
