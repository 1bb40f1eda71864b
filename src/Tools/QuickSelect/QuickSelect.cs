/*
 * Collects elements from the current selection or, when nothing is selected, from
 * GetElementsInView on the document, and groups them by category name. For each category it builds
 * a CategoryModel. That model holds the sorted, distinct parameter names of the category's
 * elements, with the value of lok() appended last, plus the element count. A name-to-elements
 * dictionary is built alongside it. Both go to a modeless frmQuickSelect, together with an
 * ExternalEvent that wraps a QuickSelectHandler.
 */
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.RevitCommand;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.QuickSelect
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class QuickSelect : TaldaTix.Models.RevitCommand.RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            IList<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();
            var selectElementIds = uiDoc.Selection.GetElementIds() as List<Autodesk.Revit.DB.ElementId>;
            if (selectElementIds.Count() != 0)
            {
                elements = selectElementIds.Select(p => uiDoc.Document.GetElement(p)).ToList();
            }
            else
            {
                elements = GetElementBaseUtils.GetElementsInView(doc);
            }

            // Elements with no category are dropped before grouping, since every later step reads
            // Category.Name.
            elements = elements.Where(e => e.Category != null).ToList();

            // Categories are deduplicated by name, keeping the first Category object seen.
            // Elements are later matched by name alone, so two categories sharing a name end up in
            // one group.
            var catList = elements.Select(e => e.Category).GroupBy(e => e.Name).Select(e => e.First()).ToList();

            var catDic = new Dictionary<string, IList<Autodesk.Revit.DB.Element>>();

            List<CategoryModel> categoryModels = new List<CategoryModel>();
            foreach (var cat in catList)
            {
                var catName = cat.Name;
                var catElements = elements.Where(e => e.Category.Name == catName).ToList();
                var parameterNames = catElements.Select(e => RevitParameterBaseUtils.GetAllParameter(e)).SelectMany(e => e).Select(e => e.Definition.Name).Distinct().OrderBy(e => e).ToList();
                parameterNames.Add(Language.LanguageModel.lok());
                catDic.Add(catName, catElements);
                var parameterModels = parameterNames.Select(p => new ParameterModel(p)
                {
                    categoryParentName = catName,
                    builtInCategory = (Autodesk.Revit.DB.BuiltInCategory)cat.Id.IntValue(),
                    ElementCount = 0
                }).ToList();

                var categoryModel = new CategoryModel(catName, parameterModels, catElements.Count());
                categoryModels.Add(categoryModel);
            }

            MainViewModel mainViewModel = new MainViewModel(categoryModels);

            QuickSelectHandler qsHandler = new QuickSelectHandler();
            var exEvent = Autodesk.Revit.UI.ExternalEvent.Create(qsHandler);
            frmQuickSelect qs = new frmQuickSelect(catDic, uiDoc, qsHandler, exEvent);
            qs.DataContext = mainViewModel;
            // Show is modeless, so Execute returns OkResult at once while the window stays open.
            // The ExternalEvent was created here, inside Execute, where the Revit API allows it.
            qs.Show();
            return this.OkResult();
        }
    }
}
