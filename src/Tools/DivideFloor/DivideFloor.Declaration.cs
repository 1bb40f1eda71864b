/*
 * Declares the floor list that PreExecute fills from the selection and Execute then splits.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Models.RevitCommand;
using System.Collections.Generic;

namespace TaldaTix.Tools.DivideFloor
{
    [Transaction(TransactionMode.Manual)]
    public partial class DivideFloor : RevitBaseCommand
    {
        List<Element> collection;
    }
}
