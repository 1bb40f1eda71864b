// Stand-in for Autodesk Revit's API (image export): no renderer here, so each exported view is
// written as the plainest image file (a 1×1 PNG) under the name Revit would give it.
using System.IO;

namespace Autodesk.Revit.DB
{
    public enum ExportRange { CurrentView, VisibleRegionOfCurrentView, SetOfViews }

    public enum ImageFileType { BMP, JPEGLossless, JPEGMedium, JPEGSmart, PNG, TARGA, TIFF }

    public enum ImageResolution { DPI_72, DPI_150, DPI_300, DPI_600 }

    public enum ZoomFitType { FitToPage, Zoom }

    public enum FitDirectionType { Horizontal, Vertical }

    public partial class ImageExportOptions
    {
        private IList<ElementId> viewIds = new List<ElementId>();

        public ExportRange ExportRange { get; set; } = ExportRange.CurrentView;
        public string FilePath { get; set; }
        public string ViewName { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; } = ImageFileType.PNG;
        public ImageFileType ShadowViewsFileType { get; set; } = ImageFileType.PNG;
        public ZoomFitType ZoomType { get; set; } = ZoomFitType.FitToPage;
        public ImageResolution ImageResolution { get; set; } = ImageResolution.DPI_72;
        public int PixelSize { get; set; } = 512;
        public FitDirectionType FitDirection { get; set; }

        public void SetViewsAndSheets(IList<ElementId> viewsAndSheets) => viewIds = viewsAndSheets.ToList();

        internal IList<ElementId> ViewIds => viewIds;

        /// <summary>The name Revit gives a view's image: "project - view type - view name".</summary>
        public static string GetFileName(Document document, ElementId viewId) => GetFileName(Path.GetFileNameWithoutExtension(document.Title), document, viewId);

        /// <summary>Stand-in only: a view's image name after the given prefix: "prefix - view type - view name".</summary>
        internal static string GetFileName(string prefix, Document document, ElementId viewId)
        {
            Element view = document.GetElement(viewId);
            string kind = view is View v ? v.ViewType.ToString() : "View";
            return $"{prefix} - {kind} - {view?.Name}";
        }

        internal static string Extension(ImageFileType type) => type switch
        {
            ImageFileType.BMP => ".bmp",
            ImageFileType.PNG => ".png",
            ImageFileType.TARGA => ".tga",
            ImageFileType.TIFF => ".tif",
            _ => ".jpg"
        };
    }

    public partial class Document
    {
        private static readonly byte[] PlainPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        /// <summary>
        /// Writes one plain image per exported view (a set of views), or one for the current view. For a set of
        /// views FilePath's name (without extension) is the prefix of each file in its folder, as in Revit; a
        /// folder gets the document's name. The current view needs an active view, which a document opened in
        /// the background (EditFamily) lacks.
        /// </summary>
        public void ExportImage(ImageExportOptions options)
        {
            // Only HLRandWFViewsFileType picks the extension here. Revit uses ShadowViewsFileType
            // for shaded views.
            string extension = ImageExportOptions.Extension(options.HLRandWFViewsFileType);
            List<string> files = new List<string>();
            if (options.ExportRange == ExportRange.SetOfViews && Directory.Exists(options.FilePath))
                files.AddRange(options.ViewIds.Select(id => Path.Combine(options.FilePath, ImageExportOptions.GetFileName(this, id) + extension)));
            else if (options.ExportRange == ExportRange.SetOfViews)
                files.AddRange(options.ViewIds.Select(id => Path.Combine(Path.GetDirectoryName(options.FilePath),
                    ImageExportOptions.GetFileName(Path.GetFileNameWithoutExtension(options.FilePath), this, id) + extension)));
            else if (ActiveView == null)
                throw new Exceptions.ArgumentException("The document has no active view to export.");
            else if (Path.HasExtension(options.FilePath))
                files.Add(options.FilePath);
            else
                files.Add(Path.Combine(options.FilePath, (options.ViewName ?? Title) + extension));
            // The same PNG bytes are written whatever the file type, so a .jpg, .bmp, .tga or .tif
            // file here holds a PNG.
            foreach (string file in files) File.WriteAllBytes(file, PlainPng);
        }
    }
}
