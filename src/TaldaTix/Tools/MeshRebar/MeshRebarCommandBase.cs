/*
 * Places rebar meshes in the floors or walls the user picks. PreExecute finds an area
 * reinforcement type and collects the hosts; Execute needs both, shows the settings form with a
 * 3-D preview of the first few hosts, and then runs Post. Post reinforces every host inside its
 * own SubTransaction, so a host that fails is rolled back alone while the others keep their bars.
 * Subclasses pick the kind, category, labels and error code, and do the per-host placing in
 * Reinforce, which serves both the real placing and the preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Controls;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Tools.MeshRebar.Model;
using TaldaTix.Tools.MeshRebar.ViewModel;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.MeshRebar
{
    /// <summary>
    /// Rebar meshes in floors and walls: picks the hosts, asks for the mesh in frmMeshRebar with its
    /// preview, then reinforces each host in its own SubTransaction.
    /// </summary>
    public abstract class MeshRebarCommandBase : RevitBaseCommand
    {
        /// <summary>
        /// The preview uses only the first three selected hosts, keeping the 3-D scene small for
        /// large selections.
        /// </summary>
        private const int PreviewElementCap = 3;

        private List<Element> selectedElements;
        /// <summary>
        /// Set in PreExecute and passed to the builder in Post, so PreExecute must run first.
        /// </summary>
        private ElementId areaReinforcementTypeId;

        protected abstract MeshRebarKind Kind { get; }

        protected abstract BuiltInCategory Category { get; }

        protected abstract string ElementsLabel { get; }

        protected abstract RevitCommandErrorCode SelectBeforeRunError { get; }

        /// <summary>Places the mesh in one host; returns the reasons for anything skipped.</summary>
        protected abstract IEnumerable<string> Reinforce(MeshRebarBuilder builder, MeshRebarSettings settings, Element host);

        protected virtual bool IsSupportedHost(Element element) => RebarHostUtils.IsStructuralRebarHost(element);

        private string Title => Kind == MeshRebarKind.Wall ? LanguageModel.Instance.ToolForm.MeshRebarForm.WallTitle : LanguageModel.Instance.ToolForm.MeshRebarForm.FloorTitle;

        public override IRevitBaseCommandResult PreExecute()
        {
            // Takes the first area reinforcement type found; with none, the command stops before
            // the user picks anything.
            areaReinforcementTypeId = new FilteredElementCollector(doc).OfClass(typeof(AreaReinforcementType)).FirstElementId();
            if (areaReinforcementTypeId == ElementId.InvalidElementId) return this.ErrorResult(RevitCommandErrorCode.DONT_HAVE_ANY_AREA_REINFORCEMENT_TYPE);

            // The last argument filters what can be picked; the key follows the kind, e.g. Wall
            // gives "wall_rebar_custom".
            var selection = ElementSelectionHelper.Select(uiDoc, Category, ElementsLabel, $"{Kind.ToString().ToLower()}_rebar_custom", IsSupportedHost);
            if (selection.Cancelled) return this.CancelResult();
            selectedElements = selection.Elements;
            // A selection that is not cancelled but finds no hosts ends with the subclass's error.
            return selectedElements.Any() ? this.OkResult() : this.ErrorResult(SelectBeforeRunError);
        }

        public override IRevitBaseCommandResult Execute()
        {
            var strings = LanguageModel.Instance.ToolForm.MeshRebarForm;
            var previewElements = selectedElements.Take(PreviewElementCap).ToList();
            var hostScene = RebarPreviewBuilder.GetHostScene(previewElements);
            // The form calls this with its current settings to rebuild the preview; the caption
            // gives e.g. 3 of 10 hosts.
            var viewModel = new MeshRebarViewModel(Kind, s => Scene(s, previewElements, hostScene),
                string.Format(strings.PreviewCaption, previewElements.Count, selectedElements.Count));
            var form = new frmMeshRebar(viewModel);
            if (form.ShowDialog() != true) return this.CancelResult();

            // The report from Post is shown only after the form was accepted.
            BsDialog.Show(Post(viewModel.Settings), Title);
            return this.OkResult();
        }

        /// <summary>Reinforces every selected host with the settings, each in its own SubTransaction; returns the report.</summary>
        internal string Post(MeshRebarSettings settings)
        {
            var builder = new MeshRebarBuilder(doc, settings, areaReinforcementTypeId);
            var messages = new List<string>();
            int done = 0;
            t.Start(Title);
            foreach (var host in selectedElements)
            {
                // A failure in one host rolls back only that host's changes, and the loop goes on
                // to the next host.
                using (var st = new SubTransaction(doc))
                {
                    st.Start();
                    try
                    {
                        // Reinforce is enumerated here, inside the try, so errors raised while
                        // iterating it are caught too; each reason is prefixed with the host's id.
                        messages.AddRange(Reinforce(builder, settings, host).Select(a => $"{host.Id}: {a}"));
                        st.Commit();
                        // Counts only hosts whose SubTransaction was committed, so the result can
                        // read e.g. 8 of 10.
                        done++;
                    }
                    catch (Exception exception)
                    {
                        st.RollBack();
                        messages.Add($"{host.Id}: {exception.Message}");
                    }
                }
            }
            t.Commit();
            var result = string.Format(LanguageModel.Instance.ToolForm.MeshRebarForm.ResultMessage, done, selectedElements.Count);
            // Repeated messages are shown once, and at most 20 of them follow the count line.
            return messages.Any() ? result + Environment.NewLine + string.Join(Environment.NewLine, messages.Distinct().Take(20)) : result;
        }

        /// <summary>The 3-D preview: the bars recorded for the shown hosts, nothing created in the model.</summary>
        private Model3DGroup Scene(MeshRebarSettings settings, List<Element> elements, RebarPreviewBuilder.HostScene hostScene)
        {
            var recorder = new MeshPreviewRecorder();
            // This builder takes the recorder instead of the type id; it records bars for the
            // preview and creates nothing.
            var builder = new MeshRebarBuilder(doc, settings, recorder);
            foreach (var host in elements)
                try { Reinforce(builder, settings, host).ToList(); }
                catch (Exception) { }
            return RebarPreviewBuilder.Build(hostScene, recorder.Bars);
        }
    }
}
