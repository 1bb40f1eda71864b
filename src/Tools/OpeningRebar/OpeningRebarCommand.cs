/*
 * Lets the user pick walls, floors, openings or wall- and floor-hosted family instances, resolves
 * them into distinct rebar hosts, shows a settings dialog with a live preview of a few hosts, then
 * creates rebar for every host. PreExecute fills _hosts and Execute consumes it, so PreExecute
 * must run first. In Execute, one outer transaction wraps a sub-transaction per host, so a failing
 * host is rolled back alone while the others are kept.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Constants;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.OpeningRebar.Model;
using TaldaTix.Tools.OpeningRebar.View;
using TaldaTix.Tools.OpeningRebar.ViewModel;
using TaldaTix.Tools.RebarPreview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

namespace TaldaTix.Tools.OpeningRebar
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class OpeningRebar : RevitBaseCommand
    {
        /// <summary>
        /// Profiles set to null marks a host that is built as a solid; a list means one
        /// cross-section ring per selected non-solid element.
        /// </summary>
        private sealed class OpeningHost
        {
            public Element Element;                     //洞口或实体根
            public List<List<XYZ>> Profiles;            //每个洞口一个贯穿环（实体为 null）
        }

        /// <summary>
        /// Only whole elements can be picked, since AllowReference rejects every face or edge
        /// reference.
        /// </summary>
        private class ElementFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                return element is Wall || element is Floor || element is Opening
                    || (element is FamilyInstance _fi && (_fi.Host is Wall || _fi.Host is Floor));
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }

        /// <summary>
        /// Only this many hosts are rebuilt for the preview; the caption reports this sample
        /// against the full host count.
        /// </summary>
        private const int PreviewSampleLimit = 5;
        private readonly List<OpeningHost> _hosts = new List<OpeningHost>();

        public override IRevitBaseCommandResult PreExecute()
        {
            // The last argument accepts an element only when it resolves to at least one host.
            ElementSelectionResult _selection = ElementSelectionHelper.Select(uiDoc, new ElementFilter(),
                LanguageModel.Instance.ToolForm.ElementSelectionForm.Openings,
                ElementSelectionHelper.ApplyKeyword,
                _e => OpeningRebarGeometry.GetHosts(_e).Any());

            if (_selection.Cancelled)
            {
                return this.CancelResult();
            }

            // Several selected elements can resolve to the same host; the map merges them into one
            // entry, and _hosts keeps the order in which hosts were first seen.
            Dictionary<ElementId, OpeningHost> _hostMap = new Dictionary<ElementId, OpeningHost>();
            foreach (Element _e in _selection.Elements)
            {
                bool _isSolid = _e is Wall || _e is Floor;

                foreach (Element _opening in OpeningRebarGeometry.GetHosts(_e))
                {
                    if (!_hostMap.TryGetValue(_opening.Id, out OpeningHost _h))
                    {
                        _h = new OpeningHost { Element = _opening, Profiles = new List<List<XYZ>>() };
                        _hostMap[_opening.Id] = _h;
                        _hosts.Add(_h);
                    }

                    // Once a wall or floor maps to a host, Profiles becomes null and stays null,
                    // because the ?. on the Add below skips later profiles; so the solid case wins
                    // whatever the selection order.
                    if (_isSolid)
                    {
                        _h.Profiles = null;
                    }
                    else
                    {
                        _h.Profiles?.Add(OpeningRebarGeometry.GetInsertPoints(_e));
                    }
                }
            }

            // A non-zero SkippedCount means some picks could not be used, which is reported
            // differently from an empty selection.
            if (!_hosts.Any())
            {
                return this.ErrorResult(_selection.SkippedCount > 0
                    ? RevitCommandErrorCode.GetElementFailed
                    : RevitCommandErrorCode.NoElementFinded);
            }

            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            OpeningRebarFormModel _lang = LanguageModel.Instance.ToolForm.OpeningRebarForm;

            List<OpeningHost> _previewHosts = _hosts.Take(PreviewSampleLimit).ToList();
            RebarPreviewBuilder.HostScene _hostScene = RebarPreviewBuilder.GetHostScene(_previewHosts.Select(_h => _h.Element).ToList());

            //先试建一遍钢筋做预览
            Func<Tools.OpeningRebar.Model.OpeningRebarSettings, Model3DGroup> _buildPreview = _settings =>
            {
                // The builder records bars into the recorder, and those recorded bars are what the
                // preview renders.
                MeshPreviewRecorder _recorder = new MeshPreviewRecorder();
                MeshRebarBuilder _builder = new MeshRebarBuilder(doc, _settings.BuilderSettings(), _recorder);
                foreach (OpeningHost _h in _previewHosts)
                {
                    // A host that throws is skipped, so the preview still shows the bars of the
                    // other sampled hosts.
                    try
                    {
                        OpeningRebarGeometry.CreateRebar(_builder, _settings, _h.Element, _h.Profiles);
                    }
                    catch (Exception)
                    {
                    }
                }
                return RebarPreviewBuilder.Build(_hostScene, _recorder.Bars);
            };

            // With 12 hosts, the caption receives 5 and 12.
            string _previewCaption = string.Format(_lang.PreviewCaption, _previewHosts.Count, _hosts.Count);

            List<OpeningInfo> _openingInfos = new List<OpeningInfo>();
            // Opening information is gathered for every host, not just the preview sample; a host
            // that throws adds nothing.
            foreach (OpeningHost _h in _hosts)
            {
                try
                {
                    _openingInfos.AddRange(OpeningRebarGeometry.GetOpeningInfos(_h.Element, _h.Profiles));
                }
                catch (Exception)
                {
                }
            }

            // The flag is true when at least one host is a wall.
            OpeningRebarViewModel _viewModel = new OpeningRebarViewModel(_buildPreview, _previewCaption,
                _hosts.Any(_h => _h.Element is Wall), _openingInfos);
            frmOpeningRebar _dlg = new frmOpeningRebar(_viewModel);
            _dlg.ShowDialog();

            // DialogResult is a nullable bool, so both false and null cancel.
            if (_dlg.DialogResult != true)
            {
                return this.CancelResult();
            }

            OpeningRebarSettings _settings = _viewModel.Settings;

            t.Start(_lang.Title);
            MeshRebarBuilder _builder = new MeshRebarBuilder(doc, _settings.BuilderSettings(), ElementId.InvalidElementId);
            List<string> _errors = new List<string>();
            int _successCount = 0;
            // PreExecute guarantees at least one host, so the divisor is never zero; a percentage
            // of 100 with 4 hosts gives 25 per host.
            double _stepPercent = progressForm.viewModel.percentage / _hosts.Count;
            progressForm.Show();

            foreach (OpeningHost _h in _hosts)
            {
                progressForm.viewModel.step = _stepPercent;
                progressForm.viewModel.IncresmentByStep();
                using (SubTransaction _subTrans = new SubTransaction(doc))
                {
                    _subTrans.Start();
                    try
                    {
                        List<string> _warnings = OpeningRebarGeometry.CreateRebar(_builder, _settings, _h.Element, _h.Profiles);

                        _subTrans.Commit();
                        _successCount++;
                        // A host with warnings still counts as a success; duplicate warnings are
                        // collapsed and each one is prefixed with the host id.
                        _errors.AddRange(_warnings.Distinct().Select(w => $"{_h.Element.Id}{Symbols.CR_SPACE}{w}"));
                    }
                    catch (Exception _ex)
                    {
                        _subTrans.RollBack();
                        // Only this host's changes are undone; the loop goes on with the next
                        // host.
                        _errors.Add($"{_h.Element.Id}{Symbols.CR_SPACE}{_ex.Message}");
                    }
                }
            }

            // The outer transaction is committed even when some hosts failed, keeping every
            // successful host.
            t.Commit();
            progressForm.Close();

            if (_errors.Any())
            {
                // The message shows the success count against the total; the detail lists at most
                // the first 20 messages.
                BsDialog.Show(string.Format(_lang.ResultMessage, _successCount, _hosts.Count),
                    null, BsTone.Warn, string.Join(Environment.NewLine, _errors.Take(20)));
            }

            return this.OkResult();
        }
    }
}
