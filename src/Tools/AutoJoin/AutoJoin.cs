/*
 * Runs a Revit command that joins or unjoins geometry between pairs of element categories picked
 * by the user. PreExecute gathers the working set of elements into listElementInView, from the
 * current selection or, if nothing is selected, from the active view. Execute builds the category
 * choices from that set, shows the rule dialog, and then applies each rule in order. For each rule
 * it narrows both sides to matching elements with GetElementFollowCategory and passes them to
 * JoinElement or UnJoinElement. Those two methods record counts and errors in the shared
 * statistics object, which is shown to the user at the end.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using System.ComponentModel;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Tools.AutoJoin.Models;
using TaldaTix.Tools.AutoJoin.Views;
using System.Diagnostics;

namespace TaldaTix.Tools.AutoJoin;

[Transaction(TransactionMode.Manual)]
public class AutoJoin : RevitBaseCommand
{
    /// <summary>
    /// Working set filled by PreExecute and read by Execute, so PreExecute must run first; every
    /// later collector is limited to these ids, which keeps the command within the selection or the
    /// view.
    /// </summary>
    IList<Element> listElementInView { get; set; }
    /// <summary>
    /// Recreated at the start of each Execute; JoinElement and UnJoinElement write into it, so
    /// calling them directly needs a non-null instance already set.
    /// </summary>
    AutoJoinStatistics statistics { get; set; }
    public override IRevitBaseCommandResult PreExecute()
    {
        var listIdElement = uiDoc.Selection.GetElementIds() as List<ElementId>;
        // An empty selection falls back to every element in the view, so a selection of any size
        // limits the command to exactly those elements.
        if (listIdElement.Count() != 0)
        {
            listElementInView = listIdElement.Select(x => doc.GetElement(x)).ToList();
        }
        else
        {
            listElementInView = doc.GetElementsInView();
        }
        // Elements without a category are removed because GetListCategory reads Category.Id on
        // each element and would fail on a null category.
        listElementInView = listElementInView.Where(x => x.Category != null).ToList();
        if (listElementInView.Count() == 0)
        {
            // If nothing with a category remains, the command stops here and Execute never runs.
            return this.ErrorResult(RevitCommandErrorCode.DONT_HAVE_ANY_ELEMENTS);
        }
        return this.OkResult();
    }
    public override IRevitBaseCommandResult Execute()
    {
        statistics = new AutoJoinStatistics();
        var frm = new frmAutoJoin(new AutoJoinViewModel(GetListCategory(listElementInView)));
        frm.ShowDialog();
        // A cancelled or closed dialog falls through to OkResult with no change to the model.
        if (frm.DialogResult == true)
        {
            if (!frm.viewModel.PriorityList.Any())
            {
                return this.ErrorResult(RevitCommandErrorCode.INVALID_RULE);
            }
            // A single invalid rule stops the whole run before any change is made, even though the
            // warning text reports the rules as skipped.
            var invalidRules = frm.viewModel.PriorityList.Where(x => !x.IsValid()).ToList();
            if (invalidRules.Any())
            {
                string warningMsg = $"{invalidRules.Count} cặp nhóm phần tử không hợp lệ được bỏ qua";
                BsDialog.Warn(warningMsg, "Thiếu dữ liệu");
                return this.ErrorResult(RevitCommandErrorCode.INVALID_RULE);
            }
            // Rules whose two sides use the same index are only warned about here; the loop below
            // skips them. A structural floor paired with an architectural floor has different
            // indexes, so it is not counted among these.
            var sameCategoryRules = frm.viewModel.PriorityList.Where(x => x.Category1SeletedIndex == x.Category2SeletedIndex).ToList();
            if (sameCategoryRules.Any())
            {
                string warningMsg = $"{sameCategoryRules.Count} cặp chọn cùng danh mục sẽ được bỏ qua";
                BsDialog.Warn(warningMsg, null);
            }
            var watch = Stopwatch.StartNew();
            // Every rule runs between this Start and the Commit below. Per-pair failures are
            // caught inside JoinElement and UnJoinElement, but any exception that reaches the
            // outer catch rolls back the changes from all rules.
            t.Start("Auto Join");
            try
            {
                foreach (var item in frm.viewModel.PriorityList)
                {
                    if (item.Category1SeletedIndex == item.Category2SeletedIndex)
                    {
                        // A skipped rule is added to SkippedElements, the same counter used for
                        // elements without a bounding box.
                        statistics.SkippedElements++;
                        continue;
                    }

                    var cate1 = item.ListCategoryType1[item.Category1SeletedIndex];
                    var cate2 = item.ListCategoryType2[item.Category2SeletedIndex];

                    if (!cate1.IsNotNull() || !cate2.IsNotNull())
                    {
                        statistics.Errors.Add("Quy tắc không hợp lệ: " + item.RuleSummary);
                        continue;
                    }

                    // The collector is given the working-set ids, so only selected or visible
                    // elements of the chosen category are returned. GetElementFollowCategory then
                    // splits walls and floors into structural and architectural.
                    ICollection<Element> list1 = new FilteredElementCollector(doc, listElementInView.Select(x => x.Id).ToList()).OfCategoryId(new ElementId(cate1.categoryId)).ToElements();
                    list1 = GetElementFollowCategory(cate1, list1);
                    ICollection<Element> list2 = new FilteredElementCollector(doc, listElementInView.Select(x => x.Id).ToList()).OfCategoryId(new ElementId(cate2.categoryId)).ToElements();
                    list2 = GetElementFollowCategory(cate2, list2);
                    // Any action other than Join is treated as unjoin.
                    if (item.Action == JoinAction.Join)
                    {
                        JoinElement(doc, list1, list2, item.Priority);
                    }
                    else
                    {
                        UnJoinElement(doc, list1, list2);
                    }

                }

                t.Commit();
                // The progress form is closed only after every rule has finished, because each
                // rule's call shows it again and restarts its percentage at zero.
                progressForm.Close();
                watch.Stop();
                statistics.ExecutionTime = watch.Elapsed;
                var frmStatistics = new frmAutoJoinStatistics(statistics);
                frmStatistics.ShowDialog();

            }
            catch (Exception ex)
            {
                // The error is recorded in statistics, but the statistics dialog is not shown on
                // this path; only the error dialog appears.
                statistics.Errors.Add("Lỗi hệ thống: " + ex.Message);
                t.RollBack();
                progressForm.Close();
                BsDialog.Error("Có lỗi xảy ra - " + ex.Message, ex.ToString());
                return this.ErrorResult(RevitCommandErrorCode.INVALID_DATA);
            }

        }
        return this.OkResult();
    }
    /// <summary>
    /// Every element of list1 is tested only against list2 elements whose bounding boxes overlap
    /// its own, so pairs that are far apart are never passed to the join API. Pairs already joined
    /// keep their join and only have their order adjusted. New pairs are joined first, and their
    /// order is adjusted next.
    /// </summary>
    public void JoinElement(Document doc, ICollection<Element> list1, ICollection<Element> list2, JoinPriority priority = JoinPriority.FromCutsTo)
    {
        // The id list is built once and reused for a new collector on each element, because a
        // filtered collector cannot be reused after it has been iterated.
        var listIdList2 = list2.Select(x => x.Id).ToList();

        double currentProcess = 0;
        double toltalIncrement = 100;//%
        progressForm.Show();
        
        // The counter adds the list1 elements seen, not the pairs; an element skipped below for
        // having no bounding box is still counted here.
        statistics.TotalElementsProcessed += list1.Count;

        foreach (var element1 in list1)
        {
            var collector = new FilteredElementCollector(doc, listIdList2);

            // The bounding box is taken in the active view, so an element with no box in that view
            // is skipped, not joined.
            var bbox = element1.get_BoundingBox(doc.ActiveView);
            if (bbox == null || bbox.Min == null || bbox.Max == null)
            {
                statistics.SkippedElements++;
                continue;
            }
            var outline = new Outline(bbox.Min, bbox.Max);
            // The outline is the element's own box with a tolerance of one sixtieth of a foot,
            // Revit's internal length unit, so elements that just touch or have a small gap can
            // still pass the filter.
            var bboxFilter = new BoundingBoxIntersectsFilter(outline, 1.0 / 60);

            collector.WherePasses(bboxFilter);

            foreach (var element2 in collector.ToList())
            {
                try
                {
                    if (JoinGeometryUtils.AreElementsJoined(doc, element1, element2))
                    {
                        // The cutting element is the first argument, so isCutting is true when
                        // element2 cuts element1.
                        bool isCutting = JoinGeometryUtils.IsCuttingElementInJoin(doc, element2, element1);
                        bool shouldSwitch = false;

                        // Logic switch join order
                        if ((priority == JoinPriority.FromCutsTo && isCutting) ||
                            (priority == JoinPriority.ToCutsFrom && !isCutting))
                        {
                            // Under FromCutsTo the order is switched when element2 is cutting, so
                            // element1 ends up cutting; ToCutsFrom does the opposite. Under Auto
                            // neither condition holds, so an existing join keeps its order.
                            shouldSwitch = true;
                        }

                        if (shouldSwitch)
                        {
                            JoinGeometryUtils.SwitchJoinOrder(doc, element1, element2);
                        }

                        // A pair that was already joined counts as a successful join, even when
                        // its order was left unchanged.
                        statistics.SuccessfulJoins++;
                    }
                    else
                    {
                        // A failed join throws, and the catch below counts it as failed without
                        // stopping the remaining pairs.
                        JoinGeometryUtils.JoinGeometry(doc, element1, element2);

                        // Apply priority if specified
                        if (priority != JoinPriority.Auto)
                        {
                            bool isCutting = JoinGeometryUtils.IsCuttingElementInJoin(doc, element2, element1);

                            if ((priority == JoinPriority.FromCutsTo && isCutting) ||
                                (priority == JoinPriority.ToCutsFrom && !isCutting))
                            {
                                JoinGeometryUtils.SwitchJoinOrder(doc, element1, element2);
                            }
                        }

                        statistics.SuccessfulJoins++;
                    }
                }
                catch (Exception ex)
                {
                    // Only this pair's failure is recorded; the loop continues with the next
                    // element2.
                    statistics.FailedJoins++;
                    statistics.Errors.Add($"Lỗi join: {ex.Message}");
                }
            }
            // Progress grows evenly per element. For example, with 4 elements in list1 it goes 25,
            // 50, 75, 100; with one element it jumps straight to 100.
            currentProcess += toltalIncrement / list1.Count();
            
            progressForm.viewModel.incresment(currentProcess);

        }
    }
    /// <summary>
    /// Works like JoinElement for finding candidate pairs, but calls unjoin on each overlapping
    /// pair. Overlapping pairs that were never joined are still attempted, so an exception there is
    /// counted in FailedUnjoins.
    /// </summary>
    public void UnJoinElement(Document doc, ICollection<Element> list1, ICollection<Element> list2)
    {
        var listIdList2 = list2.Select(x => x.Id).ToList();
        
        double currentProcess = 0;
        double toltalIncrement = 100; // %
        progressForm.Show();
        
        // As in JoinElement, this counts list1 elements, including those later skipped for having
        // no bounding box.
        statistics.TotalElementsProcessed += list1.Count;

        foreach (var element1 in list1)
        {
            var collector = new FilteredElementCollector(doc, listIdList2);

            var bbox = element1.get_BoundingBox(doc.ActiveView);
            if (bbox == null || bbox.Min == null || bbox.Max == null)
            {
                statistics.SkippedElements++;
                continue;
            }
            var outline = new Outline(bbox.Min, bbox.Max);
            var bboxFilter = new BoundingBoxIntersectsFilter(outline, 1.0 / 60);

            collector.WherePasses(bboxFilter);

            foreach (var element2 in collector.ToList())
            {
                try
                {
                    // The order of the two arguments does not affect which pair is unjoined, so
                    // there is no priority handling here.
                    JoinGeometryUtils.UnjoinGeometry(doc, element1, element2);
                    statistics.SuccessfulUnjoins++;
                }
                catch (Exception ex)
                {
                    statistics.FailedUnjoins++;
                    statistics.Errors.Add($"Lỗi unjoin: {ex.Message}");
                }
            }
            currentProcess += toltalIncrement / list1.Count();
            
            progressForm.viewModel.incresment(currentProcess);

        }
    }
    /// <summary>
    /// One model is built per supported element, then duplicates are collapsed, so the dialog lists
    /// each category variant once. For example, three structural walls and one architectural wall
    /// give two wall entries.
    /// </summary>
    public List<AutoJoinCategoryModel> GetListCategory(IList<Element> listElement)
    {
        var listCategory = new List<AutoJoinCategoryModel>();
        foreach (var item in listElement)
        {
            var currentCategory = new AutoJoinCategoryModel();
            switch (item.Category.Id.IntValue())
            {
                case (int)BuiltInCategory.OST_Floors:
                    // The parameter value is parsed as an integer, and 1 marks a structural floor.
                    // A missing parameter falls to the architectural branch.
                    var isStructuralFloor = item.GetParameterValueFromBuiltinParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL);
                    // These SubCategory strings must match, character for character, the
                    // comparisons in GetElementFollowCategory; otherwise, walls and floors of that
                    // entry are not filtered by structural flag.
                    currentCategory.Name = "Sàn";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_Floors;
                    if (isStructuralFloor != null && int.Parse(isStructuralFloor.ToString()) == 1)
                    {
                        currentCategory.SubCategory = "Kết cấu";
                        currentCategory.IsStructural = true;
                    }
                    else
                    {
                        currentCategory.SubCategory = "Kiến Trúc";
                        currentCategory.IsStructural = false;
                    }
                    break;
                case (int)BuiltInCategory.OST_StructuralFoundation:
                    currentCategory.Name = "Móng";
                    currentCategory.SubCategory = "Kết cấu";
                    currentCategory.IsStructural = true;
                    currentCategory.categoryId = (int)BuiltInCategory.OST_StructuralFoundation;
                    break;

                case (int)BuiltInCategory.OST_Walls:
                    // Walls use the same rule as floors: a structural-significant value of 1 gives
                    // the structural variant, and anything else, including a missing value, gives
                    // architectural.
                    var isStructural = item.GetParameterValueFromBuiltinParameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
                    currentCategory.Name = "Tường";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_Walls;
                    if (isStructural != null && int.Parse(isStructural.ToString()) == 1)
                    {
                        currentCategory.SubCategory = "Kết cấu";
                        currentCategory.IsStructural = true;
                        break;
                    }
                    else
                    {
                        currentCategory.SubCategory = "Kiến Trúc";
                        currentCategory.IsStructural = false;
                        break;
                    }

                case (int)BuiltInCategory.OST_StructuralColumns:
                    currentCategory.Name = "Cột kết cấu";
                    currentCategory.SubCategory = "Kết cấu";
                    currentCategory.IsStructural = true;
                    currentCategory.categoryId = (int)BuiltInCategory.OST_StructuralColumns;
                    break;
                case (int)BuiltInCategory.OST_StructuralFraming:
                    currentCategory.Name = "Dầm";
                    currentCategory.SubCategory = "Kết cấu";
                    currentCategory.IsStructural = true;
                    currentCategory.categoryId = (int)BuiltInCategory.OST_StructuralFraming;
                    break;
                case (int)BuiltInCategory.OST_Ceilings:
                    currentCategory.Name = "Trần";
                    currentCategory.SubCategory = "Kiến Trúc";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_Ceilings;
                    break;
                case (int)BuiltInCategory.OST_Roofs:
                    currentCategory.Name = "Mái";
                    currentCategory.SubCategory = "Kiến Trúc";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_Roofs;
                    break;
                // Generic models and curtain wall panels get no SubCategory, so they are told
                // apart only by Name.
                case (int)BuiltInCategory.OST_GenericModel:
                    currentCategory.Name = "Mô hình chung";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_GenericModel;
                    break;
                case (int)BuiltInCategory.OST_CurtainWallPanels:
                    currentCategory.Name = "Tấm tường kính";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_CurtainWallPanels;
                    break;
                case (int)BuiltInCategory.OST_Stairs:
                    currentCategory.Name = "Cầu thang";
                    currentCategory.SubCategory = "Kiến Trúc";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_Stairs;
                    break;
                case (int)BuiltInCategory.OST_Ramps:
                    currentCategory.Name = "Đường dốc";
                    currentCategory.SubCategory = "Kiến Trúc";
                    currentCategory.categoryId = (int)BuiltInCategory.OST_Ramps;
                    break;
                default:
                    // Elements of any other category are skipped here and never reach the list, so
                    // they cannot be chosen in a rule.
                    continue;
            }
            if (currentCategory.Name != null)
            {
                listCategory.Add(currentCategory);
            }
        }
        // Entries are grouped by DisplayName and the first of each group is kept, so two models
        // with the same DisplayName count as one choice.
        return listCategory.OrderBy(a => a.DisplayName).GroupBy(a => a.DisplayName).Select(a => a.First()).OrderBy(a => a.DisplayName).ToList();
    }
    /// <summary>
    /// Only walls and floors are filtered; every other category is returned unchanged. A null
    /// parameter counts as architectural, which mirrors the classification in GetListCategory, so
    /// an element classed there lands in the same variant here.
    /// </summary>
    public ICollection<Element> GetElementFollowCategory(AutoJoinCategoryModel cate, ICollection<Element> listElement)
    {
        if (cate.categoryId == (int) BuiltInCategory.OST_Walls)
        {
            // The architectural variant keeps walls whose flag is missing or 0, while the
            // structural branch keeps only those with a flag of exactly 1.
            if (cate.SubCategory == "Kiến Trúc")
            {
                listElement = listElement.Where(x => x.GetParameterValueFromBuiltinParameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT) == null ||
                    int.Parse(x.GetParameterValueFromBuiltinParameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).ToString()) == 0).ToList();
            }
            else if (cate.SubCategory == "Kết cấu")
            {
                listElement = listElement.Where(x => x.GetParameterValueFromBuiltinParameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT) != null &&
                    int.Parse(x.GetParameterValueFromBuiltinParameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).ToString()) == 1).ToList();
            }
        }
        // This check is separate from the wall check above, but a category id matches at most one
        // of them, so at most one filter is applied.
        if (cate.categoryId == (int) BuiltInCategory.OST_Floors)
        {
            if (cate.SubCategory == "Kiến Trúc")
            {
                listElement = listElement.Where(x => x.GetParameterValueFromBuiltinParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL) == null ||
                    int.Parse(x.GetParameterValueFromBuiltinParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).ToString()) == 0).ToList();
            }
            else if (cate.SubCategory == "Kết cấu")
            {
                listElement = listElement.Where(x => x.GetParameterValueFromBuiltinParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL) != null &&
                    int.Parse(x.GetParameterValueFromBuiltinParameter(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL).ToString()) == 1).ToList();
            }
        }
        return listElement;
    }
}
