/*
 * Runs the foundation rebar command in two stages. Execute builds a window whose 3D preview covers
 * at most the first three selected elements and whose caption gives the shown and selected counts.
 * If the window is confirmed, Post reinforces every selected element with its settings, and the
 * report is shown. Post opens one transaction and gives each element its own SubTransaction, so a
 * failing element rolls back alone while the rest commit. IsOwnElement and HasMixedParts classify
 * elements by the part kinds GetKinds reports against Kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.FoundationRebar.View;
using TaldaTix.Tools.FoundationRebar.ViewModel;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.FoundationRebar
{
    public abstract partial class FoundationRebarCommand
    {
        // Сколько выбранных элементов показывается в 3D-превью
        private const int PreviewElementCap = 3;

        // Элемент остаётся при «только свои»: в нём есть части этого продукта
        bool IsOwnElement(Element element) => GetKinds(element).Any(Kinds.Contains);

        // В элементе есть и свои части, и передаваемые (в нём самом или во вложенных фундаментах)
        bool HasMixedParts(Element element)
        {
            // Only a family instance holding parts of this product can be mixed; anything else is
            // false at once.
            if (!(element is FamilyInstance head) || !IsOwnElement(head)) return false;
            // Hand-over parts in the element itself, or in any nested family instance, make it
            // mixed. For example, an own element with none of its own but one nested instance
            // holding two is mixed.
            return CountHandOverParts(head) > 0 || head.GetSubComponentIds().Select(id => doc.GetElement(id)).OfType<FamilyInstance>().Any(sub => CountHandOverParts(sub) > 0);
        }

        public override IRevitBaseCommandResult Execute()
        {
            var strings = LanguageModel.Instance.ToolForm.FoundationRebarForm;
            // With 10 selected, the preview holds 3 and the caption is formatted with 3 and 10; a
            // selection of 2 previews both.
            var previewElements = selectedElements.Take(PreviewElementCap).ToList();
            var hostScene = RebarPreviewBuilder.GetHostScene(previewElements);
            var viewModel = new FoundationRebarViewModel(s => Scene(s, previewElements, hostScene),
                string.Format(strings.PreviewCaption, previewElements.Count, selectedElements.Count), ActiveKinds, s => DescribeSections(s, strings)) { Title = Title };
            var form = new frmFoundationRebar(viewModel);
            // Closing without confirming cancels before any transaction starts.
            if (form.ShowDialog() != true) return this.CancelResult();

            var report = Post(viewModel.Settings);
            BsDialog.Show(report, Title);
            return this.OkResult();
        }

        /// <summary>Армирует каждый выбранный элемент по настройкам, каждый в своей SubTransaction; возвращает отчёт</summary>
        internal string Post(FoundationRebarSettings settings)
        {
            // With no AreaReinforcementType in the document, slabBuilder stays null and Reinforce
            // receives null for it.
            var areaReinforcementTypeId = new FilteredElementCollector(doc).OfClass(typeof(AreaReinforcementType)).FirstElementId();
            var foundationBuilder = new FoundationRebarBuilder(doc, settings);
            var slabBuilder = areaReinforcementTypeId == null || areaReinforcementTypeId == ElementId.InvalidElementId
                ? null
                : new MeshRebarBuilder(doc, settings.SlabSettings(), areaReinforcementTypeId);
            var messages = new List<string>();
            int done = 0;
            t.Start(Title);
            foreach (var element in selectedElements)
            {
                // A throw rolls back only this element's bars and adds its message, and the loop
                // goes on to the next element.
                using (var st = new SubTransaction(doc))
                {
                    st.Start();
                    try
                    {
                        // Messages returned by Reinforce are not failures: the element is still
                        // committed and counted in done.
                        messages.AddRange(Reinforce(foundationBuilder, slabBuilder, settings, element, false).Select(a => $"{element.Id}: {a}"));
                        st.Commit();
                        done++;
                    }
                    catch (Exception exception)
                    {
                        st.RollBack();
                        messages.Add($"{element.Id}: {exception.Message}");
                    }
                }
            }
            t.Commit();
            // ResultMessage is formatted with done and selected counts, e.g. 4 and 5 when one
            // element threw.
            var result = string.Format(LanguageModel.Instance.ToolForm.FoundationRebarForm.ResultMessage, done, selectedElements.Count);
            // Repeated messages appear once, and at most 20 are listed under the summary line.
            return messages.Any() ? result + Environment.NewLine + string.Join(Environment.NewLine, messages.Distinct().Take(20)) : result;
        }
    }
}
