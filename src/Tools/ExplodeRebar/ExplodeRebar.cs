/*
 * Splits a multi-bar rebar set picked by the user into separate single rebars, one per bar
 * position, then deletes the original set. Each new bar reuses the original's bar type, hook
 * types, hook orientations, host and shape normal, and copies its REBAR_NUMBER text. Every
 * document change happens inside one transaction, and the new bars are left selected when it
 * finishes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using System;
using System.Collections.Generic;
using static TaldaTix.Models.RevitCommandErrorCode.RevitCommandErrorCode;
using MessageBox = TaldaTix.Controls.BsDialog;


namespace TaldaTix.Tools.ExplodeRebar
{
    [Transaction(TransactionMode.Manual)]
    public class ExplodeRebar : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            // The filter passed here accepts only Rebar elements, so the cast of the picked
            // element to Rebar below will succeed.
            var _reference = uiApp.ActiveUIDocument.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter(), TaldaTix.Language.LanguageModel.Instance.RevitCommandErrorCode.CHON_CUNG_CAP_THEP);

            var rebar = doc.GetElement(_reference.ElementId) as Rebar;

            // A set with the Single layout rule has only one bar, so there is nothing to split.
            if (rebar.LayoutRule == RebarLayoutRule.Single)
                return this.ErrorResult(KHONG_THE_CHON_THEP_THANH);

            var _rebarBarType = doc.GetElement(rebar.GetTypeId()) as RebarBarType;

            var _hook1 = doc.GetElement(rebar.GetHookTypeId(BarEnd.End1)) as RebarHookType;

            var _hook0 = doc.GetElement(rebar.GetHookTypeId(BarEnd.End0)) as RebarHookType;

            var _host = doc.GetElement(rebar.GetHostId());

            var _numberText = rebar.get_Parameter(BuiltInParameter.REBAR_NUMBER).AsString();

            // The hook-style parameter is read as an integer later. A value of 1 makes each new
            // bar a stirrup/tie, and any other value makes it a standard bar.
            var _rebarShape = rebar.get_Parameter(BuiltInParameter.REBAR_ELEM_HOOK_STYLE);

            var _rebars = new List<Rebar>();

            var _rebarIdsCreateds = new List<ElementId>();

            // The transaction must be started before any rebar is created or deleted. It stays
            // open until Commit below.
            t.Start();

            Rebar _rebarCreated = null;

            if (rebar.IncludeFirstBar)
            {
                // Position 0 is the first bar, so its centreline curves are used as returned, with
                // no position transform.
                var _centreLineCurve = rebar.GetCenterlineCurves(true, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);

                if (_rebarShape.AsInteger() == 1)
                {
                    _rebarCreated = Rebar.CreateFromCurves(doc, RebarStyle.StirrupTie, _rebarBarType, _hook0, _hook1, _host, rebar.GetShapeDrivenAccessor().Normal, _centreLineCurve, rebar.GetHookOrientation(BarEnd.End0), rebar.GetHookOrientation(BarEnd.End1), true, true);
                }
                else
                {
                    _rebarCreated = Rebar.CreateFromCurves(doc, RebarStyle.Standard, _rebarBarType, _hook0, _hook1, _host, rebar.GetShapeDrivenAccessor().Normal, _centreLineCurve, rebar.GetHookOrientation(BarEnd.End0), rebar.GetHookOrientation(BarEnd.End1), true, true);
                }
                _rebars.Add(_rebarCreated);
            }

            // Positions start at 1 whether or not the first bar is included. With 5 positions and
            // IncludeFirstBar set to false, bars are created only for positions 1 to 4.
            for (int index = 1; index < rebar.NumberOfBarPositions; index++)
            {
                var _centreLineCurve = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, index);

                List<Curve> _curveTransform = [];

                // Each curve is moved by this position's transform so the new bar lands where that
                // bar of the set sits.
                var _transform = rebar.GetShapeDrivenAccessor().GetBarPositionTransform(index);

                foreach (var item in _centreLineCurve)
                    _curveTransform.Add(item.CreateTransformed(_transform));

                if (_rebarShape.AsInteger() == 1)
                {
                    _rebarCreated = Rebar.CreateFromCurves(doc, RebarStyle.StirrupTie, _rebarBarType, _hook0, _hook1, _host, rebar.GetShapeDrivenAccessor().Normal, _curveTransform, rebar.GetHookOrientation(BarEnd.End0), rebar.GetHookOrientation(BarEnd.End1), true, true);
                }
                else
                {
                    _rebarCreated = Rebar.CreateFromCurves(doc, RebarStyle.Standard, _rebarBarType, _hook0, _hook1, _host, rebar.GetShapeDrivenAccessor().Normal, _curveTransform, rebar.GetHookOrientation(BarEnd.End0), rebar.GetHookOrientation(BarEnd.End1), true, true);
                }
                _rebars.Add(_rebarCreated);
            }

            // Only the bars that are not null get the copied number and are added to the list that
            // is selected at the end.
            foreach (var item in _rebars)
            {
                if (item.IsNotNull())
                {
                    item.get_Parameter(BuiltInParameter.REBAR_NUMBER).Set(_numberText);
                    _rebarIdsCreateds.Add(item.Id);
                }
            }

            // The last entry in the list is the highest position. With 5 positions, the first bar
            // included and the last bar excluded, positions 0 to 4 are created, position 4 is
            // deleted, and 4 bars remain.
            if (!rebar.IncludeLastBar)
            {
                doc.Delete(_rebars[_rebars.Count - 1].Id);
                _rebarIdsCreateds.Remove(_rebars[_rebars.Count - 1].Id);
            }

            // The original set is deleted only after its data has been read and all the new bars
            // have been built.
            doc.Delete(rebar.Id);

            uiApp.ActiveUIDocument.Selection.SetElementIds(_rebarIdsCreateds);

            // The message is shown before Commit, so the changes are still uncommitted while the
            // dialog is open.
            MessageBox.Show(TaldaTix.Language.LanguageModel.Instance.RevitCommandErrorCode.DA_TACH_THEP, null, BsTone.Info, null);

            t.Commit();

            return this.OkResult();
        }

        /// <summary>
        /// Accepts elements only when they are Rebar, so PickObject cannot return any other kind of
        /// element.
        /// </summary>
        public class RebarSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element is Rebar)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Returning false rejects every sub-element reference, so only whole elements can be
            /// picked.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }
    }
}
