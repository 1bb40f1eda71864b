/*
 * Splits each selected floor into separate floors, one for each counterclockwise boundary loop of
 * its upward-facing faces, keeping the original floor's type and level. PreExecute must run first:
 * it fills the shared floor list from the current selection and returns an error when no floor is
 * selected. Execute works through that list inside the inherited transaction and reports progress
 * as loops are visited. An original floor is deleted only when none of its new floors failed;
 * otherwise the new ones are removed and the original is kept.
 */
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;

using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.DivideFloor
{
    public partial class DivideFloor
    {
        public override IRevitBaseCommandResult PreExecute()
        {
            // An empty selection and a selection holding no floors return the same error.
            ICollection<ElementId> ids = uiDoc.Selection.GetElementIds();
            if (!ids.Any())
            {
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_FLOOR_BEFORE_RUN);
            }
            // Collecting over the selected ids with the floor category drops any other selected
            // elements without an error.
            collection = new FilteredElementCollector(doc, ids)
                .OfCategory(BuiltInCategory.OST_Floors)
                .ToElements().ToList();
            if (!collection.Any())
            {
                return this.ErrorResult(TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode.SELECT_FLOOR_BEFORE_RUN);
            }
            return this.OkResult();
        }
    }
    public partial class DivideFloor
    {
        public override IRevitBaseCommandResult Execute()
        {
            t.Start(TaldaTix.Language.LanguageModel.Instance.Common.kOperation);
            double progressvalue = 0;
            progressForm.Show();
            foreach (var element in collection)
            {
                // Progress is split evenly. With 2 floors each floor gets 50; one solid gives
                // value2 = 50, and a face with 2 loops adds 25 per loop.
                double value = 100.0 / collection.Count();
                var type = (element as Floor).FloorType;
                var levelElement = doc.GetElement(element.LevelId);
                var sencondLevel = levelElement as Level;
                bool failed = false;
                List<ElementId> made = new List<ElementId>();
                List<Solid> list = GeometryBaseUtils.GetSolid(doc, element);
                foreach (Solid solid in list)
                {
                    var value2 = value / list.Count();
                    foreach (Autodesk.Revit.DB.Face item in solid.Faces)
                    {
                        // Only faces whose normal at UV (0,0) matches +Z, that is upward-facing
                        // faces, supply boundaries.
                        if (item.ComputeNormal(new UV()).IsAlmostEqualTo(XYZ.BasisZ))
                        {
                            var loops = item.GetEdgesAsCurveLoops();
                            foreach (var loop in loops)
                            {
                                progressvalue += value2 / loops.Count();
                                progressForm.viewModel.incresment(progressvalue);
                                // Only loops that are counterclockwise about +Z become floors;
                                // loops wound the other way are not turned into floors.
                                if (loop.IsCounterclockwise(new XYZ(0,0,1)))
                                {
                                    CurveArray array = [];
                                    foreach (var a in loop)
                                    {
                                        array.Append(a);
                                    }
                                    var ls = new List<CurveLoop> { loop  };
                                    try
                                    {
                                        made.Add(Floor.Create(doc, ls, type.Id, sencondLevel.Id).Id);
                                    }
                                    catch
                                    {
                                        // A failed create marks this floor so that its new pieces
                                        // are deleted below, while the remaining loops are still
                                        // processed.
                                        failed = true;
                                        continue;
                                    }
                                }

                            }
                        }
                    }

                }
                // When no loop produced a floor and nothing failed, the original is still deleted.
                if (!failed) doc.Delete(element.Id);
                else if (made.Any()) doc.Delete(made);
            }
            progressForm.Close();
            t.Commit();

            return this.OkResult();
        }
    }
}
