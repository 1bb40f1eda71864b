/*
 * Lets the user pick structural foundation elements, may ask whether to unlock part kinds that
 * belong to another product, and then reinforces, previews or describes each element according to
 * its kind. PreExecute fills selectedElements, and AskMixedSelection may then narrow that list or
 * set unlockedKinds, which ActiveKinds prefers over Kinds from then on. Reinforce sends floor-like
 * slabs to the mesh builder, wall foundations to strip reinforcement, and family instances to
 * per-part reinforcement. The parts of each family instance are computed once per element id and
 * shared through partsCache by selection checks, preview and section description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Helper;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Tools.FloorRebar;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.Licensing;
using TaldaTix.Tools.Licensing.ViewModel;
using TaldaTix.Tools.MeshRebar;
using TaldaTix.Tools.RebarCanvas;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.FoundationRebar
{
    public abstract partial class FoundationRebarCommand : RevitBaseCommand
    {
        /// <summary>
        /// Set by PreExecute, replaced by a filtered list when the user chooses Rest, and extended
        /// with nested foundation subcomponents when piles are active; DescribeSections reads it
        /// afterwards.
        /// </summary>
        List<Element> selectedElements;
        /// <summary>
        /// Stays null until the user chooses Unlock, and then holds Kinds plus HandOverKinds
        /// without duplicates.
        /// </summary>
        FoundationKind[] unlockedKinds;

        protected abstract FoundationKind[] Kinds { get; }
        protected abstract string Title { get; }
        protected abstract string SelectionKey { get; }

        // Виды, которые принадлежат другому продукту и могут быть разблокированы по запросу пользователя
        protected virtual FoundationKind[] HandOverKinds => HandOverKinds_;
        /// <summary>
        /// Empty by default, so a subclass that does not override HandOverKinds makes
        /// AskMixedSelection return at once.
        /// </summary>
        private readonly FoundationKind[] HandOverKinds_ = new FoundationKind[0];
        /// <summary>
        /// A null key turns off the mixed-selection dialog entirely.
        /// </summary>
        protected virtual string HandOverProductKey => null;

        // Виды, попадающие в разбивку/превью; после разблокировки — вместе с передаваемыми
        private FoundationKind[] ActiveKinds => unlockedKinds ?? Kinds;

        // Подходит ли элемент по типу (без проверки лицензии и предупреждений)
        public static bool IsSupported(Element element)
            => RebarHostUtils.IsFoundationSlab(element) || element is WallFoundation || element is FamilyInstance;

        /// <summary>
        /// Only successful FoundationGeometry.GetParts results are stored; when it throws nothing
        /// is cached, so the next call for that id tries again.
        /// </summary>
        readonly Dictionary<ElementId, List<FoundationPart>> partsCache = new Dictionary<ElementId, List<FoundationPart>>();

        /// <summary>
        /// An instance whose parts cannot be read reports default(FoundationKind), so it is
        /// selectable only if that value is among the offered kinds.
        /// </summary>
        bool CanSelect(Element element) => IsSupported(element) && RebarHostUtils.IsStructuralRebarHost(element) && GetKinds(element).Any(IsOfferedKind);
        bool IsOfferedKind(FoundationKind kind) => Kinds.Contains(kind) || HandOverKinds.Contains(kind);

        // Если в выделении есть части, передаваемые другому продукту, спрашивает пользователя:
        // отменить, разблокировать их или оставить только свои элементы.
        // Возвращает null, если команду можно продолжать.
        IRevitBaseCommandResult AskMixedSelection()
        {
            if (HandOverProductKey == null || HandOverKinds.Length == 0) return null;
            var names = new List<string>();
            // Ids already in the selection, so a nested component the user also picked directly is
            // not counted twice.
            var own = new HashSet<ElementId>(selectedElements.Select(a => a.Id));
            foreach (var head in selectedElements.OfType<FamilyInstance>())
            {
                // Adds the type name once per hand-over part, e.g. an instance with two pile parts
                // adds it twice, and an instance whose geometry fails adds nothing.
                names.AddRange(Enumerable.Repeat(TypeName(head), CountHandOverParts(head)));
                foreach (var sub in head.GetSubComponentIds().Select(id => doc.GetElement(id)).OfType<FamilyInstance>())
                {
                    // Only nested structural foundation instances that are not themselves selected
                    // are counted.
                    if (own.Contains(sub.Id) || sub.Category == null || sub.Category.Id != new ElementId(BuiltInCategory.OST_StructuralFoundation)) continue;
                    names.AddRange(Enumerable.Repeat(TypeName(sub), CountHandOverParts(sub)));
                }
            }
            if (!names.Any()) return null;
            // Passed to the dialog together with the collected names.
            bool mixed = selectedElements.Any(HasMixedParts);
            var choice = MixedSelection.Ask(MixedSelection.ForParts(Title, ElementSelectionForm.KeyPrefix, HandOverProductKey, LanguageModel.Instance.ToolForm.LicenseForm.Piles, mixed, names));
            switch (choice)
            {
                case MixedChoice.Rest:
                    // unlockedKinds stays null here, so ActiveKinds keeps only the command's own
                    // kinds.
                    selectedElements = selectedElements.Where(IsOwnElement).ToList();
                    return null;
                // Фундаменты разбираются сверх возможностей продукта — в выборку идут и чужие конструкции
                case MixedChoice.Unlock: unlockedKinds = Kinds.Concat(HandOverKinds).Distinct().ToArray(); return null;
                // Any other answer cancels the whole command.
                default: return this.CancelResult();
            }
        }

        List<FoundationPart> GetParts(FamilyInstance instance)
        {
            // The first call for an id computes and stores the parts, and later calls with the
            // same id return the same list object.
            if (!partsCache.TryGetValue(instance.Id, out var parts)) partsCache[instance.Id] = parts = FoundationGeometry.GetParts(instance);
            return parts;
        }

        int CountHandOverParts(FamilyInstance instance)
        {
            // A geometry failure counts as zero hand-over parts, so that instance simply drops out
            // of the dialog's list.
            try { return GetParts(instance).Count(IsHandOverPart); }
            catch (Exception){ return 0; }
        }

        // 'Family' + разделитель + 'Type'
        static string TypeName(FamilyInstance a) => a.Symbol?.FamilyName + Revit.NameSeparator + a.Symbol?.Name;

        IEnumerable<FoundationKind> GetKinds(Element element)
        {
            // The slab check runs first, so an element that is a foundation slab is classified as
            // Slab before the type checks below.
            if (RebarHostUtils.IsFoundationSlab(element)) return new[] {FoundationKind.Slab};
            if (element is WallFoundation) return new[] {FoundationKind.Strip};
            if (!(element is FamilyInstance fi)) return Enumerable.Empty<FoundationKind>();
            // GetParts runs before Select, so its exception is caught here, and the unreadable
            // instance reports a single default kind.
            try { return GetParts(fi).Select(a => a.Kind); }
            catch (Exception) { return new[] {default(FoundationKind)}; }
        }

        List<string> Reinforce(
            FoundationRebarBuilder foundationBuilder,
            MeshRebarBuilder slabBuilder,
            FoundationRebarSettings Settings,
            Element element,
            bool strict)
        {
            if (RebarHostUtils.IsFoundationSlab(element))
            {
                // Kinds that are not active yield an empty list rather than an error.
                if (!ActiveKinds.Contains(FoundationKind.Slab)) return new List<string>();
                // A slab with active Slab kind but no mesh builder stops with this error message.
                if (slabBuilder == null) throw new InvalidOperationException(LanguageModel.Instance.RevitCommandErrorCode.DONT_HAVE_ANY_AREA_REINFORCEMENT_TYPE);
                return FloorRebar.FloorRebar.ReinforceSlab(slabBuilder, Settings.SlabSettings(), element);
            }
            if (element is WallFoundation wallFoundation)
            {
                if (!ActiveKinds.Contains(FoundationKind.Strip)) return new List<string>();
                return foundationBuilder.ReinforceStrip(wallFoundation);
            }
            var result = new List<string>();
            // Anything that is neither slab nor wall foundation is cast to FamilyInstance, so
            // another element type reaching this point throws.
            foreach (var part in GetParts((FamilyInstance)element).Where(IsActivePart))
            {
                // в строгом режиме ошибка одной части не прерывает разбор остальных
                if (!strict) { result.AddRange(foundationBuilder.ReinforcePart(element, part)); continue; }
                try { result.AddRange(foundationBuilder.ReinforcePart(element, part)); }
                catch (Exception) { }
            }
            return result;
        }

        bool IsHandOverPart(FoundationPart part) => HandOverKinds.Contains(part.Kind);

        bool IsActivePart(FoundationPart part) => ActiveKinds.Contains(part.Kind);

        public override IRevitBaseCommandResult PreExecute()
        {
            // CanSelect filters what can be picked, so only supported hosts with at least one
            // offered kind come back.
            var selection = ElementSelectionHelper.Select(uiDoc, BuiltInCategory.OST_StructuralFoundation, LanguageModel.Instance.ToolForm.ElementSelectionForm.Foundations, SelectionKey, CanSelect);
            if (selection.Cancelled) return this.CancelResult();
            selectedElements = selection.Elements;

            // The mixed-selection question is asked only when something was actually selected.
            if (selectedElements.Any())
            {
                var mixedResult = AskMixedSelection();
                if (mixedResult != null) return mixedResult;
            }

            // Nested foundation subcomponents are added only when piles are active; the HashSet
            // keeps any id from being added twice.
            if (ActiveKinds.Contains(FoundationKind.Pile))
            {
                // Вложенные компоненты-фундаменты добавляются к выделению
                var added = new HashSet<ElementId>(selectedElements.Select(a => a.Id));
                foreach (var head in selectedElements.OfType<FamilyInstance>().ToList())
                    foreach (var sub in head.GetSubComponentIds().Select(id => doc.GetElement(id)).OfType<FamilyInstance>())
                        if (sub.Category is Category category && category.Id == new ElementId(BuiltInCategory.OST_StructuralFoundation) && RebarHostUtils.IsStructuralRebarHost(sub) && added.Add(sub.Id)) selectedElements.Add(sub);
            }

            // For an empty result the error code depends on whether the selection skipped any
            // elements.
            return selectedElements.Any() ? this.OkResult() : this.ErrorResult(selection.SkippedCount > 0 ? RevitCommandErrorCode.NO_TEKLA_FAMILIES_FOUND : RevitCommandErrorCode.USER_SELECTION_NOT_FOUND);
        }

        /// <summary>Строит 3D-превью арматуры фундаментов по записанным стержням, без создания арматуры в модели</summary>
        Model3DGroup Scene(FoundationRebarSettings Settings, List<Element> elements, RebarPreviewBuilder.HostScene hostScene)
        {
            // Both builders write into this one recorder, so slab and foundation bars end up in
            // the same scene.
            var recorder = new MeshPreviewRecorder();
            var foundationBuilder = new FoundationRebarBuilder(doc, Settings, recorder);
            var slabBuilder = new MeshRebarBuilder(doc, Settings.SlabSettings(), recorder);
            // Strict mode plus the outer catch means one failing element is left out while the
            // others still appear in the preview.
            foreach (var selected in elements)
                try { Reinforce(foundationBuilder, slabBuilder, Settings, selected, true); }
                catch (Exception) { }
            return RebarPreviewBuilder.Build(hostScene, recorder.Bars);
        }

        List<TieSection> DescribeSections(FoundationRebarSettings settings, FoundationRebarFormModel formModel)
        {
            // A null recorder is passed because this builder is used only to describe sections,
            // not to record bars.
            var builder = new FoundationRebarBuilder(doc, settings, null);
            var result = new List<TieSection>();
            foreach (var selected in selectedElements.OfType<FamilyInstance>())
            {
                List<FoundationPart> parts;
                try { parts = GetParts(selected); } catch (Exception) { continue; }
                // Only pile and beam parts whose kind is currently active get a section row; a
                // part that fails to describe is skipped.
                foreach (var part in parts.Where(a => (a.Kind == FoundationKind.Pile || a.Kind == FoundationKind.Beam) && ActiveKinds.Contains(a.Kind)))
                {
                    try
                    {
                        var described = builder.DescribeSection(selected, part);
                        if (described != null) result.Add(described);
                    }
                    catch (Exception) { }
                }
            }
            // одинаковые сечения в разных фундаментах сводятся в одну строку с их числом
            return result
                .GroupBy(a => a.Key)
                .Select(a =>
                {
                    // The first item of each group is reused and its label rewritten, e.g. three
                    // sections sharing a key become one row formatted with the count 3.
                    var item = a.First();
                    item.Label = string.Format(formModel.SectionCount, item.Label, a.Count());
                    return item;
                })
                .ToList();
        }
    }
}
