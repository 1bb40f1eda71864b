/*
 * Backs a Revit project-information form where the user sets a project name and an image, then
 * saves both through HTTP services. The image comes either from a file picked on disk or from a
 * PNG export of the active view. Both image routes store their file path in filePath, which the
 * update step uploads before saving the project. The save posts a new project the first time and
 * puts an update once a save in this view model has succeeded.
 */
#region

using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;

using Autodesk.Revit.DB;

using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.BitmapFromUrl;
using TaldaTix.HTTP_Services.Image;
using TaldaTix.HTTP_Services.ProjectManagement;
using TaldaTix.Models.Image;
using TaldaTix.Models.MVVM;
using TaldaTix.Models.Project;
using TaldaTix.Tools.ProjectManagement.View;


#endregion

namespace TaldaTix.Tools.ProjectManagement.ViewModel;
using Forms = System.Windows.Forms;

public class ProjectInformationViewModel : BaseViewModel
{
    public ICommand SelectFileCommand { get; set; }
    public ICommand GetImageFrom3DCommand { get; set; }
    public ICommand UpdateCommand { get; set; }
    /// <summary>
    /// View ids handed to the export options; the active view's id is added on every export.
    /// </summary>
    private IList<ElementId> snapshotViewIds = new List<ElementId>();
    private Document doc;
    /// <summary>
    /// Path of the image to upload; whichever image route ran last sets it.
    /// </summary>
    private string filePath;
    public List<string> ImagePaths = new();
    private string modelId;
    /// <summary>
    /// Stays null until a save succeeds, and from then on turns later saves into updates (Put)
    /// instead of creations (Post).
    /// </summary>
    private ProjectModel projectModel;

    public string ProjectName
    {
        get => this.projectName;

        set
        {
            this.projectName = value;
            this.OnPropertyChanged("ProjectName");
        }
    }

    private string projectName;

    #region Methods

    public ProjectInformationViewModel(Document doc, string modelId)
    {
        this.SelectFileCommand = new RelayCommand<frmProjectInformation>(a => this.SelectFileExecuted(a));
        this.GetImageFrom3DCommand = new RelayCommand<frmProjectInformation>(a => this.GetImageFrom3DExecuted(a));
        // The lambda is async, so the command returns while the upload and save are still running.
        this.UpdateCommand = new RelayCommand<frmProjectInformation>(async a => await this.UpdateExecutedAsync(a));
        this.doc = doc;
        this.modelId = modelId;
    }

    public void SelectFileExecuted(frmProjectInformation form)
    {
        Forms.OpenFileDialog openFileDialog = new()
        {
            DefaultExt = ".png",
            Filter = "PNG|*.png|JPG|*.jpg|All|*.*"
        };

        if (openFileDialog.ShowDialog() == Forms.DialogResult.OK)
        {
            var filenameImage = openFileDialog.FileName;

            form.projectImage.Source = BitmapFromUrl.GetFromUrl(filenameImage);
            this.filePath = filenameImage;
        }
    }

    public void GetImageFrom3DExecuted(frmProjectInformation form)
    {
        this.snapshotViewIds.Add(this.doc.ActiveView.Id);
        ImageExportOptions opt = new();
        opt.SetViewsAndSheets(this.snapshotViewIds);
        opt.ExportRange = ExportRange.CurrentView;
        // The image is written to the temp folder under the name given in ViewName below.
        opt.FilePath = Path.GetTempPath();
        opt.ViewName = "Project File";
        opt.HLRandWFViewsFileType = ImageFileType.PNG;
        opt.ShadowViewsFileType = ImageFileType.PNG;
        opt.ImageResolution = ImageResolution.DPI_300;
        opt.PixelSize = 1000;

        this.doc.ExportImage(opt);

        // This path is built from the temp folder and the ViewName "Project File", so changing
        // ViewName above means changing this file name too.
        var fileName = Path.Combine(Path.GetTempPath(), "Project File.png");
        this.filePath = fileName;
        BitmapImage src = new();
        src.BeginInit();
        // OnLoad reads the whole file at EndInit, so the file is not kept open by the bitmap.
        src.CacheOption = BitmapCacheOption.OnLoad;
        // Skips WPF's image cache, so a second export to the same path shows the new picture
        // rather than the earlier one.
        src.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
        src.UriSource = new Uri(fileName);
        src.EndInit();

        form.projectImage.Source = src;
        this.ImagePaths.Add(fileName);
    }

    public async Task UpdateExecutedAsync(frmProjectInformation form)
    {
        // A blank or whitespace-only name stops here with a warning, before any upload.
        if (string.IsNullOrWhiteSpace(this.ProjectName))
        {
            BsDialog.Warn("Project Name is required!");
            return;
        }

        // The image is uploaded first; the project is saved only if the upload returns a result.
        var imageResult = await ImageService.Upload(this.filePath);
        if (imageResult.IsNotNull() && imageResult.result.IsNotNull())
        {
            // Both branches send the same model id, name and uploaded image URL; only the HTTP
            // verb differs, chosen by whether an earlier save succeeded.
            var result = this.projectModel.IsNotNull()
                ? ProjectManagementService.Put(new ProjectPutModel
                                                   {
                                                       ModelId = this.modelId,
                                                       Name = this.ProjectName,
                                                       ImageUrl = imageResult.result.CloudinaryUrl
                                                   })
                : ProjectManagementService.Post(new ProjectPostModel
                                                   {
                                                       ModelId = this.modelId,
                                                       Name = this.ProjectName,
                                                       ImageUrl = imageResult.result.CloudinaryUrl
                                                   });
            if (result.IsNotNull() && result.result.IsNotNull())
            {
                BsDialog.Show("Your project information was update successfully!", null, BsTone.Ok);
                // Keeping the saved project makes every later update from this form a Put.
                this.projectModel = new ProjectModel(result.result);
            }
            else
            {
                BsDialog.Error("Something went wrong. Failed to update the project!");
            }
        }
        else
        {
            BsDialog.Error("Upload image error. Please try again!");
        }
    }

    #endregion
}
