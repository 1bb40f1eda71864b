/*
 * Backs the quick-select window. It exposes the category tree and the localized captions for the
 * window title, buttons and the select/isolate/hide action choices. The captions are read once
 * from LanguageModel.Instance when the view model is built. The category list is static, so every
 * instance and any other code reading ListCategoryName share one list. None of the setters raise
 * PropertyChanged, so values must be in place before the view binds to them.
 */
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TaldaTix.Tools.QuickSelect
{
    public class MainViewModel : BaseViewModel
    {
        // CategoryModel Collection
        private static List<CategoryModel> _listCategoryName;

        //Get Collection CategoryModel
        public static List<CategoryModel> ListCategoryName
        {
            get => _listCategoryName;
            set
            {
                _listCategoryName = value;
            }
        }

        private string _windowTitle;
        
        // WindowTitle
        public string WindowTitle
        {
            get => _windowTitle;
            set
            {
                _windowTitle = value;
            }
        }

        /// <summary>
        /// Caption fields filled by the parameterless constructor, with one field per label or
        /// action option shown in the window.
        /// </summary>
        private string _selectAllButton;
        private string _clearAllButton;
        private string _closeButton;
        private string _commandButton;
        private string _actionLabel;
        private string _actionSelect;
        private string _actionIsolate;
        private string _actionHide;
        
        // SelectAllButton
        public string SelectAllButton
        {
            get => _selectAllButton;
            set
            {
                _selectAllButton = value;
            }
        }

        // ClearAllButton
        public string ClearAllButton
        {
            get => _clearAllButton;
            set
            {
                _clearAllButton = value;
            }
        }

        // CloseButton
        public string CloseButton
        {
            get => _closeButton;
            set
            {
                _closeButton = value;
            }
        }

        // CommandButton
        public string CommandButton
        {
            get => _commandButton;
            set
            {
                _commandButton = value;
            }
        }

        // ActionLabel
        public string ActionLabel
        {
            get => _actionLabel;
            set
            {
                _actionLabel = value;
            }
        }

        // ActionSelect
        public string ActionSelect
        {
            get => _actionSelect;
            set
            {
                _actionSelect = value;
            }
        }

        // ActionIsolate
        public string ActionIsolate
        {
            get => _actionIsolate;
            set
            {
                _actionIsolate = value;
            }
        }

        // ActionHide
        public string ActionHide
        {
            get => _actionHide;
            set
            {
                _actionHide = value;
            }
        }
        /// <summary>
        /// Copies each caption from the SearchElementForm section of the current language. Because
        /// nothing raises a change notification, a language switch after construction is not
        /// reflected until a new instance is made.
        /// </summary>
        public MainViewModel()
        {
            // Initialize UI text from language
            WindowTitle = LanguageModel.Instance.ToolForm.SearchElementForm.Name;
            SelectAllButton = LanguageModel.Instance.ToolForm.SearchElementForm.SelectAll;
            ClearAllButton = LanguageModel.Instance.ToolForm.SearchElementForm.ClearAll;
            CloseButton = LanguageModel.Instance.ToolForm.SearchElementForm.Close;
            CommandButton = LanguageModel.Instance.ToolForm.SearchElementForm.CommandButton;
            ActionLabel = LanguageModel.Instance.ToolForm.SearchElementForm.ActionLabel;
            ActionSelect = LanguageModel.Instance.ToolForm.SearchElementForm.ActionSelect;
            ActionIsolate = LanguageModel.Instance.ToolForm.SearchElementForm.ActionIsolate;
            ActionHide = LanguageModel.Instance.ToolForm.SearchElementForm.ActionHide;
        }

        /// <summary>
        /// The `: this()` call loads the captions before the list is stored. Passing null sets the
        /// shared static list to null for every instance.
        /// </summary>
        public MainViewModel(List<CategoryModel> listcate) : this()
        {

            ListCategoryName = listcate;
        }

    }
}
