/*
 * View model for a dialog where the user picks an element category from the view, then one
 * instance parameter found on elements of that category, plus a detail-line toggle. The
 * constructor restores the last choices from a JSON settings file, clamps the category index and
 * builds the parameter list. A selection change rebuilds that list from the stored elements.
 * Create resolves the chosen parameter into currentParameter, writes the choices back to the same
 * file and closes the window with a positive result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.Forms;
using TaldaTix.Helper;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using TaldaTix.Resources.StaticData;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Input;
using System.Windows.Threading;

namespace TaldaTix.Tools.AssignText
{
    public class AssignTextViewModel : BaseViewModel
    {
        private ObservableCollection<Parameter> _listParameter;
        private bool _checkDetailLine;
        private int categorySelectedIndex;
        private int parameterSelectedIndex;
        private string checkBox = LanguageModel.Instance.ToolForm.AssignTextNoteForm.CheckBox;
        private string commandButton = LanguageModel.Instance.ToolForm.AssignTextNoteForm.CommandButton;

        public ICommand SelectionChangedCommand { get; set; }
        public ICommand CreateCommand { get; set; }
        public ObservableCollection<Category> ListCategory { get; set; }
        public ObservableCollection<Parameter> ListParameter { get => _listParameter; 
            set 
            { 
                _listParameter = value;
                OnPropertyChanged(nameof(ListParameter));
            } 
        }
        /// <summary>
        /// Set only in Create when the index is in range, otherwise it keeps its earlier value,
        /// null at first.
        /// </summary>
        public Parameter currentParameter { get; set; }
        public IList<Element> _listElementInView;
        /// <summary>
        /// Elements of the current category, replaced on every AddListParameter call.
        /// </summary>
        public IList<Element> selectedElements;
        public bool CheckDetailLine
        {
            get => _checkDetailLine; set
            {
                _checkDetailLine = value;
                OnPropertyChanged(nameof(CheckDetailLine));
            }
        }
        /// <summary>
        /// These setters raise no change notification.
        /// </summary>
        public int CategorySelectedIndex { get => categorySelectedIndex; set => categorySelectedIndex = value; }
        public int ParameterSelectedIndex { get => parameterSelectedIndex; set => parameterSelectedIndex = value; }
        public string CheckBox { get => checkBox; set => checkBox = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }

        public AssignTextViewModel(List<Category> listCate, IList<Element> listElementInView)
        {
            SelectionChangedCommand = new RelayCommand<frmAssignText>((p) => SelectionChanged(p));
            CreateCommand = new RelayCommand<frmAssignText>((p) => Create(p));

            // Restored before the lists are built, so the saved category index drives the first
            // parameter list.
            if (File.Exists(StringExtensions.SaveSettingJsonPath(DataStaticTools.AssignText)))
            {
                using (StreamReader file = new StreamReader(StringExtensions.SaveSettingJsonPath(DataStaticTools.AssignText)))
                {
                    var setting = JsonSerializer.Deserialize<AssignTextSaveModel>(file.ReadToEnd());
                    CategorySelectedIndex = setting.categorySeletedIndex;
                    ParameterSelectedIndex = setting.parameterSeletedIndex;
                    CheckDetailLine = setting.detailLineCheck;
                }
            }

            ListCategory = new ObservableCollection<Category>(listCate);
            // Only the category index is clamped here; the parameter index is range-checked in
            // Create.
            if (CategorySelectedIndex < 0 || CategorySelectedIndex >= ListCategory.Count)
            {
                CategorySelectedIndex = 0;
            }
            _listElementInView = listElementInView;
            AddListParameter();
        }

        private void AddListParameter()
        {
            // An empty category list still leaves index 0, so at least one category must be passed
            // in.
            var cate = ListCategory[CategorySelectedIndex];
            selectedElements = _listElementInView.Where(d => d.Category.Id == cate.Id).ToList();
            // Parameters are deduplicated by definition name, keeping the first, then sorted by
            // name. For example, two walls both carrying "Comments" give one entry. The saved
            // parameter index refers to this sorted order.
            ListParameter = new ObservableCollection<Parameter>(selectedElements
            .Select(d => RevitParameterBaseUtils.GetAllInstanceParameter(d)).ToList()
            .SelectMany(d => d).ToList()
            .GroupBy(d => d.Definition.Name).Select(d => d.First()).OrderBy(d => d.Definition.Name).ToList());
        }

        private void Create(frmAssignText window)
        {
            // Out-of-range indices, such as -1 with nothing selected, leave currentParameter
            // unchanged.
            if (ParameterSelectedIndex >= 0 && ParameterSelectedIndex < ListParameter.Count)
            {
                currentParameter = ListParameter[ParameterSelectedIndex];
            }

            //save file setting
            string json = JsonSerializer.Serialize(new AssignTextSaveModel {categorySeletedIndex = CategorySelectedIndex,
                                parameterSeletedIndex = ParameterSelectedIndex,
                                detailLineCheck = CheckDetailLine});
            // Overwrites the settings file on every confirm.
            File.WriteAllText(StringExtensions.SaveSettingJsonPath(DataStaticTools.AssignText), json.ToString());
            window.DialogResult = true;
            window.Close();
        }
        private void SelectionChanged(frmAssignText window)
        {
            // Replacing ListParameter raises its change notification, so the bound list shows the
            // new category's parameters.
            AddListParameter();
        }
    }
}
