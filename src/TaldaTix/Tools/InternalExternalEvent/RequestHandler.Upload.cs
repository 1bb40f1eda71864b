/*
 * Saves the open family to the temp folder, exports a thumbnail and 3D preview files, shows the
 * upload window with those paths, and deletes the temporary files once the window closes.
 * PrepareFamilyUpload does the file work and returns null for a non-family document. UploadFamily
 * warns in that case and otherwise does the cleanup. The family file is kept when its path is the
 * document's own path.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Tools.FamilyHub;
using System;
using System.IO;
using LocalSettings = TaldaTix.SettingViews.LocalSetting.LocalSetting;

namespace TaldaTix.Tools.InternalExternalEvent
{
    public partial class RequestHandler
    {
        /// <summary>
        /// Mở cửa sổ upload cho family đang mở; các file tạm được xoá khi cửa sổ đóng
        /// </summary>
        partial void UploadFamily(UIApplication app)
        {
            // Null means the active document is not a family, and nothing has been written to disk
            // yet.
            var files = PrepareFamilyUpload(app);
            if (files == null)
            {
                BsDialog.Warn("Open a family to upload it to the Family Hub.");
                return;
            }

            var f = files.Value;
            var window = new frmUploadFamily(new UploadFamilyViewModel(f.ThumbnailPath, f.FamilyPath, f.OriginalCategoryId, f.FamilyRevitVersion,
                f.TrackingPath, f.GeometryPath, f.InformationPath));
            window.ShowDialog();

            // The window is modal, so these files are no longer in use by it when cleanup starts.
            foreach (string path in new[] { f.ThumbnailPath, f.TrackingPath, f.GeometryPath, f.InformationPath, f.FamilyPath })
            {
                // Preview paths are null when extraction gave nothing. An unsaved family was saved
                // with SaveAs into the temp folder, so its PathName equals FamilyPath. That file
                // is skipped because the document still has it open.
                if (path == null || path == app.ActiveUIDocument.Document.PathName) continue;
                // A failed delete is ignored, so the remaining files are still tried.
                try { File.Delete(path); } catch (Exception) { }
            }
        }

        /// <summary>
        /// Lưu family đang mở, xuất ảnh thumbnail và các file xem trước 3D vào thư mục tạm.
        /// Trả về các giá trị cho cửa sổ upload, hoặc null khi tài liệu đang mở không phải family
        /// </summary>
        public (string ThumbnailPath, string FamilyPath, int OriginalCategoryId, int FamilyRevitVersion,
            string TrackingPath, string GeometryPath, string InformationPath)? PrepareFamilyUpload(UIApplication app)
        {
            Document doc = app.ActiveUIDocument.Document;
            if (!doc.IsFamilyDocument) return null;

            // Both temp files take the title without its extension; for example, a family titled
            // Door gives Door.rfa and Door.png in the temp folder.
            string name = Path.GetFileNameWithoutExtension(doc.Title);
            string familyPath = Path.Combine(LocalSettings.TempPath, name + ".rfa");
            string thumbnailPath = Path.Combine(LocalSettings.TempPath, name + ".png");

            // An unsaved family is saved straight into the temp folder. A saved one is saved in
            // place and then copied over any earlier temp copy.
            if (string.IsNullOrEmpty(doc.PathName))
                doc.SaveAs(familyPath, new SaveAsOptions { OverwriteExistingFile = true });
            else
            {
                doc.Save();
                File.Copy(doc.PathName, familyPath, true);
            }

            ImageExportOptions options = new ImageExportOptions
            {
                ExportRange = ExportRange.CurrentView,
                FilePath = thumbnailPath,
                HLRandWFViewsFileType = ImageFileType.PNG,
                ZoomType = ZoomFitType.FitToPage,
                PixelSize = 512
            };
            doc.ExportImage(options);

            // When extraction returns null, all three preview paths in the result are null.
            var preview = FamilyGeometryExtractor.ExtractFromFamilyDocument(doc);
            // A version string that does not parse as an integer gives 0.
            int version = int.TryParse(app.Application.VersionNumber, out int v) ? v : 0;
            // Falls back to -1 when the owner family or its category is missing.
            int categoryId = (int)(doc.OwnerFamily?.FamilyCategory?.Id.Value ?? -1);

            return (thumbnailPath, familyPath, categoryId, version,
                preview?.TrackingFilePath, preview?.GeometryFilePath, preview?.InformationFilePath);
        }
    }
}
