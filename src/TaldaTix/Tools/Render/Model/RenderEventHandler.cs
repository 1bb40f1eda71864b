/*
 * Lets a modeless dialog export Revit's active view as a PNG through an external event. The dialog
 * stores a request id and raises the event, and Revit then calls Execute, which takes the id. For
 * a screenshot request, Execute exports the view and passes the resulting path to
 * OnScreenshotTaken.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Models.ModelessDialog;
using System.Collections.Generic;
using System.IO;
using LocalSettings = TaldaTix.SettingViews.LocalSetting.LocalSetting;

namespace TaldaTix.Tools.Render.Model
{
    public class RenderEventHandler : IExternalEventHandler
    {
        /// <summary>
        /// Starts as the configured temp path and is replaced by the computed PNG path after each
        /// export.
        /// </summary>
        private string imagePath = LocalSettings.TempPath;
        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }

        /// <summary>Called with the image's path once the screenshot is taken.</summary>
        public Action<string> OnScreenshotTaken { get; set; }

        /// <summary>
        /// Shared with the view model, which writes an id with Make before raising the event;
        /// Execute reads it back with Take.
        /// </summary>
        private Request request = new();
        public Request Request
        {
            get { return request; }
        }

        public void Execute(UIApplication app)
        {
            // None and any id without a case here fall through and do no work.
            switch (Request.Take())
            {
                case RequestId.None:
                    {
                        return;
                    }
                case RequestId.Screenshot:
                    {
                        TakeNewScreenshot(app);
                        return;
                    }

            }
        }

        public string GetName()
        {
            return nameof(RenderEventHandler);
        }

        public void TakeNewScreenshot(UIApplication app)
        {
            IList<ElementId> array = new List<ElementId>();
            array.Add(app.ActiveUIDocument.ActiveView.Id);
            // The path reported to listeners joins the system temp folder with the file name Revit
            // derives for this document and view, plus a .png extension.
            var imgPath = Path.Combine(Path.GetTempPath(), ImageExportOptions.GetFileName(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView.Id) + ".png");
            ImageExportOptions imgExporOptions = new ImageExportOptions();
            // The id list holds only the active view, and SetOfViews limits the export to that
            // list.
            imgExporOptions.SetViewsAndSheets(array);
            imgExporOptions.ExportRange = ExportRange.SetOfViews;
            imgExporOptions.FilePath = Path.GetTempPath();
            imgExporOptions.ViewName = app.ActiveUIDocument.Document.PathName + app.ActiveUIDocument.ActiveView.UniqueId;
            imgExporOptions.HLRandWFViewsFileType = ImageFileType.PNG;
            imgExporOptions.ShadowViewsFileType = ImageFileType.PNG;
            // FitToPage together with 600 DPI sets the size and sharpness of the exported image.
            imgExporOptions.ZoomType = ZoomFitType.FitToPage;
            imgExporOptions.ImageResolution = ImageResolution.DPI_600;
           	// The export finishes before the path is stored and the callback fires.
           	app.ActiveUIDocument.Document.ExportImage(imgExporOptions);
            ImagePath = imgPath;
            // The null-conditional call lets the handler run with no subscriber; the view model
            // assigns this callback to update its Screenshot.
            OnScreenshotTaken?.Invoke(imgPath);
        }
    }
}
