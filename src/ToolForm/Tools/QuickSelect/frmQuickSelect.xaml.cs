/*
 * A WPF window that filters Revit elements already gathered by category through a three-level
 * checkbox tree of category, parameter and value, and sends the matching element ids to a handler
 * run through an ExternalEvent. The tree state lives in MainViewModel.ListCategoryName and is
 * shared by every handler here. Each checkbox handler first keeps parent and child check states
 * consistent, then calls Go. Go recomputes the id set with ReturnResult, passes it with the chosen
 * action mode and the captured view to the handler, raises the event, and refreshes the counters.
 * Parameter values are loaded lazily when a tree node is first expanded.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TaldaTix.Tools.QuickSelect
{
    /// <summary>
    /// Логика взаимодействия для frmQuickSelect.xaml
    /// </summary>
    public partial class frmQuickSelect : BsWindow
    {
        /// <summary>
        /// Keys must match CategoryModel.CategoryName and the categoryParentName stored on
        /// parameters and values, because LoadedValues indexes this dictionary directly and throws
        /// on a missing key.
        /// </summary>
        public Dictionary<string, IList<Element>> ListElementsByCategory;
        UIDocument uiDoc;
        QuickSelectHandler handler;
        ExternalEvent exEvent;
        /// <summary>
        /// Holds the enum's default value until RadioButton_Checked assigns one.
        /// </summary>
        private ElementActionMode mode;
        /// <summary>
        /// The same list instance is handed to the handler on every Go call; this class never reads
        /// or changes it itself.
        /// </summary>
        private readonly List<ElementId> resultElement = new List<ElementId>();
        /// <summary>
        /// Captured once in the constructor, so a later change of the active view in Revit does not
        /// change the view sent to the handler.
        /// </summary>
        private View view;

        public frmQuickSelect(Dictionary<string, IList<Element>> listElementsByCategory, UIDocument uiDoc, QuickSelectHandler handler, ExternalEvent exEvent)
        {
            InitializeComponent();
            this.ListElementsByCategory = listElementsByCategory;
            this.uiDoc = uiDoc;
            this.handler = handler;
            this.exEvent = exEvent;
            view = uiDoc.ActiveView;
            Title = LanguageModel.Instance.ToolForm.SearchElementForm.Name;
            // Counters are filled on Loaded, after the named text blocks from the XAML exist.
            Loaded += BsWindow_Loaded;
        }


        private void BsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeCount();
        }


        /// <summary>
        /// Cascades a category checkbox downward. Checking marks every parameter, but marks values
        /// only of parameters whose values are already loaded. Unchecking clears any existing value
        /// list whether or not LoadedData is set.
        /// </summary>
        private void CheckBox_Click_Level1(object sender, RoutedEventArgs e)
        {
            var category = (CategoryModel)((FrameworkElement)sender).DataContext;
            if (category.CheckLevel1)
            {
                foreach (var v in category.ListParameter)
                {
                    v.CheckLevel2 = true;
                    if (v.LoadedData && v.listValue != null)
                    {
                        foreach (var z in v.listValue)
                        {
                            z.CheckLevel3 = true;
                        }
                    }
                }
            }
            else
            {
                foreach (var v in category.ListParameter)
                {
                    v.CheckLevel2 = false;
                    if (v.listValue != null)
                    {
                        foreach (var z in v.listValue)
                        {
                            z.CheckLevel3 = false;
                        }
                    }
                }
            }
            Go();
        }

        private void CheckBox_Click_Level2(object sender, RoutedEventArgs e)
        {
            // Click runs after the checkbox has toggled, so CheckLevel2 here is the state the user
            // just chose.
            var parameter = (ParameterModel)((FrameworkElement)sender).DataContext;

            // Используем локальную переменную вместо запроса парента
            bool isChecked = parameter.CheckLevel2;
            string categoryName = parameter.categoryParentName;

            // The parent is found by name. If no category matches, nothing is propagated and Go is
            // not called.
            var parentCategory = MainViewModel.ListCategoryName.FirstOrDefault(x => x.CategoryName == categoryName);
            if (parentCategory == null) { return; }

            if (isChecked)
            {
                parentCategory.CheckLevel1 = true;

                if (parameter.LoadedData && parameter.listValue != null)
                {
                    foreach (var child in parameter.listValue)
                    {
                        child.CheckLevel3 = true;
                    }
                }
            }
            else
            {
                // The category stays checked only while a sibling parameter is still checked.
                // Example: with A and B checked, unchecking A leaves the category checked, and
                // unchecking B afterwards clears it.
                parentCategory.CheckLevel1 = parentCategory.ListParameter.Any(p => p.CheckLevel2);
                if (parameter.listValue != null)
                {
                    foreach (var child in parameter.listValue)
                    {
                        child.CheckLevel3 = false;
                    }
                }
            }

            Go();
        }


        /// <summary>
        /// Propagates a value checkbox upward. Checking forces both its parameter and category on.
        /// If the category or parameter cannot be found by name, the method returns without calling
        /// Go.
        /// </summary>
        private void CheckBox_Click_Level3(object sender, RoutedEventArgs e)
        {
            var value = (ValueModel)((FrameworkElement)sender).DataContext;

            // Сохраняем локальные переменные вместо фронтовых запросов
            bool isChecked = value.CheckLevel3;
            string categoryName = value.categoryParentName;
            string paramName = value.ParameterParentName;

            var category = MainViewModel.ListCategoryName.FirstOrDefault(x => x.CategoryName == categoryName);
            if (category == null) { return; }

            var parameter = category.ListParameter.FirstOrDefault(p => p.ParameterName == paramName);
            if (parameter == null) { return; }

            if (isChecked)
            {
                // Используем полученный параметр напрямую
                parameter.CheckLevel2 = true;
                category.CheckLevel1 = true;
            }
            else
            {
                // Example: with values x and y checked, unchecking y keeps the parameter checked
                // because x is still on, and the category stays checked because that parameter is
                // still on.
                parameter.CheckLevel2 = parameter.listValue.Any(v => v.CheckLevel3);
                category.CheckLevel1 = category.ListParameter.Any(p => p.CheckLevel2);
            }

            Go();
        }


        /// <summary>
        /// The Expanded event bubbles up from nested items, so OriginalSource identifies the item
        /// that actually opened. Values are built only for parameters of type
        /// ContractParameterHandler.DisplayDataType(). LoadedData prevents regrouping on later
        /// expansions. Any exception is discarded, leaving the node without values.
        /// </summary>
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            var tvi = e.OriginalSource as TreeViewItem;
            if (tvi == null) return;

            try
            {
                if (tvi.DataContext is ParameterModel p)
                {
                    if (p.type == ContractParameterHandler.DisplayDataType() && !p.LoadedData)
                    {
                        LoadedValues(p);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the value list for one parameter by grouping every element of its category.
        /// Groups are sorted by key, and each group becomes a ValueModel carrying its count.
        /// Example: 5 elements, 3 with value "A" and 2 with "B", give ("A",3) and ("B",2), and
        /// ElementCount becomes 5.
        /// </summary>
        private void LoadedValues(ParameterModel sender)
        {
            string paramName = sender.ParameterName;
            string categoryName = sender.categoryParentName;

            var listValues = new System.Collections.ObjectModel.ObservableCollection<ValueModel>();

            if (paramName != ContractLayoutURPHandler.GetDisplayMissingParametr())
            {
                // The Definition is taken from the first element that has the parameter, and that
                // same Definition is then used to read the value of every element in the category.
                var parameterInstance = this.ListElementsByCategory[categoryName].FirstOrDefault(x => x.LookupParameter(paramName) != null)?.LookupParameter(paramName);
                // If no element has the parameter, listValue becomes an empty collection,
                // ElementCount is left unchanged, and the parameter is still marked as loaded.
                if (parameterInstance != null)
                {

                    var definition = parameterInstance.Definition;
                    var grouped = this.ListElementsByCategory[categoryName]
                        .GroupBy(x => RevitParameterBaseUtils.GetStringValueParameter(x, definition))
                        .OrderBy(x => x.Key)
                        .ToList();

                    int sumElementsCount = 0;
                    foreach (var item in grouped)
                    {
                        var count = item.Count();

                        var value = new ValueModel(item.Key, count)
                        {
                            ParameterParentName = paramName,
                            categoryParentName = categoryName
                        };
                        listValues.Add(value);

                        sumElementsCount += count;
                    }

                    sender.ElementCount = sumElementsCount;
                }
            }
            else
            {
                // The special name from GetDisplayMissingParametr groups elements by
                // FindFamilyTypesByElement instead of by a parameter value.
                var grouped = this.ListElementsByCategory[categoryName]
                    .GroupBy(x => x.FindFamilyTypesByElement())
                    .OrderBy(x => x.Key)
                    .ToList();

                int sumElementsCount = 0;
                foreach (var item in grouped)
                {
                    var count = item.Count();

                    var value = new ValueModel(item.Key, count)
                    {
                        ParameterParentName = paramName,
                        categoryParentName = categoryName
                    };
                    listValues.Add(value);

                    sumElementsCount += count;
                }

                sender.ElementCount = sumElementsCount;
            }

            sender.listValue = listValues;
            sender.LoadedData = true;
        }

        /// <summary>
        /// Shows "selected / total", where total counts distinct elements across all categories, so
        /// an element listed under two categories is counted once. A second counter shows how many
        /// categories are checked. Any exception is discarded and the previous text stays.
        /// </summary>
        private void ChangeCount()
        {
            try
            {
                var result = ReturnResult().Count;

                var resultsElement = this.ListElementsByCategory.Values.SelectMany(x => x).Distinct().Count();


                string count = LanguageModel.Instance.ToolForm.SearchElementForm.Elements;
                tbx_AllCount.Text = $"{result} / {resultsElement}\n{count}";


                var listCate = MainViewModel.ListCategoryName.Where(x => x.CheckLevel1).ToList();
                string categories = LanguageModel.Instance.ToolForm.SearchElementForm.Categories;
                tbx_CountCategory.Text = $"{listCate.Count}\n{categories}";


            }
            catch (System.Exception ex)
            {
            }
        }


        /// <summary>
        /// Each checked category that exists in the dictionary contributes elements. If none of its
        /// parameters are checked, the whole category is added. Otherwise, each checked value of
        /// each checked parameter adds the elements whose value string equals it, so the matches
        /// are combined with OR.
        /// </summary>
        private List<ElementId> ReturnResult()
        {
            List<ElementId> temps = new List<ElementId>();

            var listCategory = MainViewModel.ListCategoryName.Where(x => x.CheckLevel1).ToList();

            foreach (var category in listCategory)
            {
                if (this.ListElementsByCategory.ContainsKey(category.CategoryName))
                {
                    var listElement = this.ListElementsByCategory[category.CategoryName];

                    var listParameter = category.ListParameter?.Where(x => x.CheckLevel2).ToList()
                        ?? new List<ParameterModel>();

                    // Если нет выбранных параметров — вход в всю категорию
                    if (listParameter.Count == 0)
                    {
                        temps.AddRange(listElement.Select(x => x.Id));
                        continue;
                    }
                    else
                    {
                        foreach (var parameter in listParameter)
                        {
                            var listValue = parameter.listValue?.Where(x => x.CheckLevel3).ToList()
                                ?? new List<ValueModel>();


                            // Если нет выбранных значений — вход по всему параметру
                            if (listValue.Count == 0)
                            {
                                // A checked parameter with no checked values adds the whole
                                // category only when no checked parameter of that category has any
                                // checked value. Example: P has value "1" checked and Q is checked
                                // with no values; the result is only the elements with P equal to
                                // "1", and Q adds nothing.
                                if (!listParameter.Any(p => p.listValue != null && p.listValue.Any(v => v.CheckLevel3)))
                                    temps.AddRange(listElement.Select(x => x.Id));
                                continue;
                            }
                            else
                            {
                                foreach (var value in listValue)
                                {
                                    if (parameter.ParameterName != ContractLayoutURPHandler.GetDisplayMissingParametr())
                                    {
                                        // Values are compared as strings from
                                        // GetStringValueParameter, using each element's own
                                        // Definition. Elements without the parameter are skipped.
                                        var t1 = listElement.Where(x => x.LookupParameter(parameter.ParameterName) != null &&
                                        RevitParameterBaseUtils.GetStringValueParameter(x, x.LookupParameter(parameter.ParameterName).Definition) == value.ValueName)
                                        .Select(x => x.Id);

                                        temps.AddRange(t1);
                                    }
                                    else
                                    {
                                        var t1 = listElement.Where(x =>
                                        x.FindFamilyTypesByElement() == value.ValueName)
                                        .Select(x => x.Id);

                                        temps.AddRange(t1);
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // An element can match several values, parameters or categories, so the union is
            // deduplicated here.
            return temps.Distinct().ToList();
        }


        /// <summary>
        /// The handler is called and the event raised only when both exist. ChangeCount runs either
        /// way, and any exception is discarded.
        /// </summary>
        private void Go()
        {
            try
            {
                var list = ReturnResult();


                if (handler != null && exEvent != null)
                {
                    this.handler.SetElementsToSelect(list, this.mode, view, resultElement);
                    exEvent.Raise();
                }

                ChangeCount();
            }
            catch (System.Exception ex)
            {
            }

        }



        /// <summary>
        /// Closing only shuts the window; every earlier Go has already sent its selection.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Checks all three levels, but values only of parameters already loaded; unloaded
        /// parameters get their values later, on expansion.
        /// </summary>
        private void BtnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MainViewModel.ListCategoryName == null)
                {
                    return;
                }

                foreach (var item in MainViewModel.ListCategoryName)
                {
                    item.CheckLevel1 = true;

                    if (item.ListParameter != null)
                    {
                        foreach (var parameter in item.ListParameter)
                        {
                            parameter.CheckLevel2 = true;

                            if (parameter.LoadedData && parameter.listValue != null)
                            {
                                foreach (var value in parameter.listValue)
                                {
                                    value.CheckLevel3 = true;
                                }
                            }
                        }
                    }
                }

                Go();
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Unlike select-all, this clears value lists whether or not LoadedData is set.
        /// </summary>
        private void BtnDeSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MainViewModel.ListCategoryName == null)
                {
                    return;
                }

                foreach (var item in MainViewModel.ListCategoryName)
                {
                    item.CheckLevel1 = false;

                    if (item.ListParameter != null)
                    {
                        foreach (var parameter in item.ListParameter)
                        {
                            parameter.CheckLevel2 = false;
                            if (parameter.listValue != null)
                            {
                                foreach (var value in parameter.listValue)
                                {
                                    value.CheckLevel3 = false;
                                }
                            }
                        }
                    }
                }
                Go();
            }
            catch (Exception) { }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rb)
            {
                var tag = rb.Tag?.ToString();
                // A missing Tag or any text other than "Isolate" or "Hide" maps to Select.
                this.mode = tag switch
                {
                    "Isolate" => ElementActionMode.Isolate,
                    "Hide" => ElementActionMode.Hide,
                    _ => ElementActionMode.Select
                };

                // If a radio button becomes checked during InitializeComponent, exEvent is still
                // null at that point, so only the mode is recorded and Go is not called.
                if (this.exEvent != null)
                {
                    Go();
                }
            }
        }
    }

}
