/*
 * Holds the state behind the family upload form. File paths and Revit metadata are fixed at
 * construction, and the user builds a category list one entry at a time. The add command appends
 * the typed category and clears the input. The upload command copies the list into a create model,
 * sends it with the files through FamilyHubService, and closes the window when the response passes
 * CheckConnect.
 */
using TaldaTix.Controls;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.HTTP_Services.FamilyHub;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace TaldaTix.Tools.FamilyHub
{
    public class UploadFamilyViewModel : BaseViewModel
    {
        public string thumbnailPath;
        public string revitFamilyPath;
        /// <summary>
        /// Set only in the constructor and passed unchanged into the create model.
        /// </summary>
        private int originalCategoryId;
        private int familyRevitVersion;

        public string trackingPath;
        public string geometryPath;
        public string informationPath;

        public ICommand UploadFamilyCommand { get; set; }
        public ICommand AddCategoryCommand { get; set; }
        public ObservableCollection<string> Categories { 
            get
            {
                return _Categories;
            }
            set
            {
                _Categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }
        public string CurrentCategory { 
            get
            {
                return _CurrentCategory;
            }
            set
            {
                _CurrentCategory = value;
                OnPropertyChanged(nameof(CurrentCategory));
            }
        }
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
        private ObservableCollection<string> _Categories = new ObservableCollection<string>();
        private string _CurrentCategory;
        private bool _IsEnabled = true;


        /// <summary>
        /// The tracking, geometry and information paths are optional, default to null, and are
        /// forwarded as given to the upload call.
        /// </summary>
        public UploadFamilyViewModel(string _thumbnailPath, string _revitFamilyPath, int _originalCategoryId, int _familyRevitVersion, string _trackingPath = null, string _geometryPath = null, string _informationPath = null)
        {
            // The command invocation returns before the upload finishes, so IsEnabled is the only
            // state here that marks an upload in progress.
            UploadFamilyCommand = new RelayCommand<frmUploadFamily>(async p => await UploadFamilyFunc(p));
            AddCategoryCommand = new RelayCommand<frmUploadFamily>(AddCategoryFunc);
            thumbnailPath = _thumbnailPath;
            revitFamilyPath = _revitFamilyPath;
            originalCategoryId = _originalCategoryId;
            familyRevitVersion = _familyRevitVersion;

            trackingPath = _trackingPath;
            geometryPath = _geometryPath;
            informationPath = _informationPath;
        }

        private async Task UploadFamilyFunc(object parameter)
        {
            // Categories is copied into a new list, so entries added while the request is in
            // flight do not change this body.
            var body = new Models.FamilyHub.FamilyCreateModel
            {
                familyRevitVersion = familyRevitVersion,
                originalCategoryId = originalCategoryId,
                categories = new List<string>(Categories)
            };
            IsEnabled = false;

            var response = await FamilyHubService.UploadFamilyAsync(thumbnailPath, revitFamilyPath, body, trackingPath, geometryPath, informationPath);
            // When the response fails CheckConnect, nothing is shown here and the window stays
            // open, so the user can retry once IsEnabled is true again.
            if (response.CheckConnect())
            {
                BsDialog.Show(TaldaTix.Language.LanguageModel.Instance.ToolForm.UploadFamilyForm.UploadFamilySuccessHeaderHighlight, TaldaTix.Language.LanguageModel.Instance.ToolForm.UploadFamilyForm.UploadFamilySuccessHeaderDesc, BsTone.Ok);
                (parameter as Window).Close();
            }
            // This runs after both outcomes, including after the window has closed on success.
            IsEnabled = true;
        }

        private void AddCategoryFunc(object parameter)
        {
            // Null or empty input is ignored. A repeated name is not checked, so adding "Doors"
            // twice leaves two entries.
            if(!string.IsNullOrEmpty(CurrentCategory))
            {
                Categories.Add(CurrentCategory);
                // After each add, pressing add again without typing new text does nothing, because
                // the check above sees null.
                CurrentCategory = null;
            }
        }
    }
}
