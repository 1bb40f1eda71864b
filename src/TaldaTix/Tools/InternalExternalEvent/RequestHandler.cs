using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.FamilyHub;
using TaldaTix.Models.FamilyHub;
using TaldaTix.Models.ModelessDialog;
using TaldaTix.Tools.FamilyHub;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LocalSettings = TaldaTix.SettingViews.LocalSetting.LocalSetting;

namespace TaldaTix.Tools.InternalExternalEvent
{
    /// <summary>
    /// Làm các việc của Family Hub cần Revit: tải family về và load vào model, upload family đang mở,
    /// quét và upload hàng loạt các family của model
    /// </summary>
    public partial class RequestHandler : IExternalEventHandler
    {
        private Request request = new();
        public Request Request
        {
            get { return request; }
        }

        /// <summary>Family được chọn để tải về</summary>
        public FamilyModel CurrentFamily { get; set; }

        /// <summary>Các family được chọn để upload hàng loạt</summary>
        public List<BatchFamilyItem> SelectedFamilies { get; set; } = new List<BatchFamilyItem>();

        public Action<List<BatchFamilyItem>> OnScanComplete { get; set; }

        /// <summary>(tên family, trạng thái, mức log, còn đang chạy)</summary>
        public Action<string, string, string, bool> OnBatchUploadProgress { get; set; }

        public void Execute(UIApplication app)
        {
            // Each raised event runs one request; None returns without touching the model.
            switch (Request.Take())
            {
                case RequestId.None:
                    {
                        return;
                    }
                case RequestId.UploadFamily:
                    {
                        UploadFamily(app);
                        return;
                    }
                case RequestId.DownloadFamily:
                    {
                        DownloadFamily(app);
                        return;
                    }
                case RequestId.ScanDocumentFamilies:
                    {
                        ScanDocumentFamilies(app);
                        return;
                    }
                case RequestId.BatchUploadFamilies:
                    {
                        BatchUploadFamilies(app);
                        return;
                    }
            }
        }

        public string GetName()
        {
            return nameof(RequestHandler);
        }

        /// <summary>Mở cửa sổ upload cho family đang mở (RequestHandler.Upload.cs)</summary>
        partial void UploadFamily(UIApplication app);

        /// <summary>
        /// Tải file family về thư mục tạm và load vào model đang mở
        /// </summary>
        public void DownloadFamily(UIApplication app)
        {
            // Without a selected family there is nothing to download.
            if (CurrentFamily == null) return;
            Document doc = app.ActiveUIDocument.Document;
            string familyPath = Path.Combine(LocalSettings.TempPath, CurrentFamily.familyFileNameWithoutExtension + ".rfa");

            // A failed download returns before any transaction is opened, so the model is left as
            // it was.
            if (!FamilyHubService.DownloadFamily(CurrentFamily.id, familyPath)) return;

            using (Transaction t = new Transaction(doc, "Load family"))
            {
                t.Start();
                // The transaction is rolled back when LoadFamily reports that no family was
                // loaded, so nothing is committed in that case.
                if (doc.LoadFamily(familyPath, out Family family))
                    t.Commit();
                else
                    t.RollBack();
            }
            // The temporary file is removed on every path after the download. A failed delete is
            // ignored so it cannot stop the command.
            try { File.Delete(familyPath); } catch (Exception) { }
        }

        /// <summary>
        /// Liệt kê các family có thể sửa của model cho cửa sổ upload hàng loạt
        /// </summary>
        public void ScanDocumentFamilies(UIApplication app)
        {
            Document doc = app.ActiveUIDocument.Document;
            List<BatchFamilyItem> families = new FilteredElementCollector(doc)
                .OfClass(typeof(Family))
                .Cast<Family>()
                .Where(f => f.IsEditable)
                .OrderBy(f => f.Name)
                .Select(f => new BatchFamilyItem
                {
                    FamilyId = f.Id.Value,
                    FamilyName = f.Name,
                    CategoryName = f.FamilyCategory?.Name,
                    CategoryId = (int)(f.FamilyCategory?.Id.Value ?? -1)
                })
                .ToList();
            OnScanComplete?.Invoke(families);
        }

        /// <summary>
        /// Upload lần lượt các family được chọn: lưu file family, ảnh thumbnail và các file xem trước 3D;
        /// family đã có trên Hub (trùng mã hash) thì bỏ qua
        /// </summary>
        public void BatchUploadFamilies(UIApplication app)
        {
            Document doc = app.ActiveUIDocument.Document;
            // Version is 0 when Revit's version number does not parse as an integer.
            int version = int.TryParse(app.Application.VersionNumber, out int v) ? v : 0;
            int uploaded = 0;

            foreach (BatchFamilyItem item in SelectedFamilies)
            {
                // A null family name marks a general status line rather than a per-family result.
                // The last argument stays true while the batch is running.
                OnBatchUploadProgress?.Invoke(null, $"Laster opp {item.FamilyName}...", "INFO", true);
                // The family is looked up again by id because it may have been deleted from the
                // model since the scan.
                if (!(doc.GetElement(new ElementId(item.FamilyId)) is Family family))
                {
                    OnBatchUploadProgress?.Invoke(item.FamilyName, "Familien finnes ikke lenger i modellen", "ERROR", true);
                    continue;
                }

                string familyPath = Path.Combine(LocalSettings.TempPath, family.Name + ".rfa");
                string thumbnailPath = Path.Combine(LocalSettings.TempPath, family.Name + ".png");
                // The family document opened here is closed without saving in the finally block.
                // This also happens when the loop goes on to the next family with continue.
                Document familyDoc = doc.EditFamily(family);
                try
                {
                    // The file is saved before hashing, so the duplicate check works on the exact
                    // bytes that would be uploaded.
                    familyDoc.SaveAs(familyPath, new SaveAsOptions { OverwriteExistingFile = true });

                    var existing = FamilyHubService.CheckFileHashAsync(FamilyHubService.ComputeFileHash(familyPath)).GetAwaiter().GetResult();
                    if (existing.success && existing.result != null)
                    {
                        OnBatchUploadProgress?.Invoke(item.FamilyName, "Finnes allerede i Family Hub", "SKIP", true);
                        // Skipping still runs the finally block, so the family document is closed
                        // and the temporary files are deleted.
                        continue;
                    }

                    List<View> printableViews = new FilteredElementCollector(familyDoc)
                        .OfClass(typeof(View))
                        .Cast<View>()
                        .Where(x => !x.IsTemplate && x.CanBePrinted)
                        .ToList();
                    // A 3D view is preferred. First() throws when the family has no printable
                    // view; the catch below reports that as an error for this family only.
                    View exportView = printableViews.FirstOrDefault(x => x.ViewType == ViewType.ThreeD) ?? printableViews.First();
                    ImageExportOptions options = new ImageExportOptions
                    {
                        ExportRange = ExportRange.SetOfViews,
                        FilePath = thumbnailPath,
                        HLRandWFViewsFileType = ImageFileType.PNG,
                        ZoomType = ZoomFitType.FitToPage,
                        PixelSize = 512
                    };
                    options.SetViewsAndSheets(new List<ElementId> { exportView.Id });
                    // The old thumbnail is removed first, so File.Exists below only sees a file
                    // written by this export.
                    File.Delete(thumbnailPath);
                    familyDoc.ExportImage(options);
                    // The export may instead write "<name> - <suffix>.png". The newest such file
                    // is moved to the expected thumbnail path.
                    if (!File.Exists(thumbnailPath))
                    {
                        string exported = new DirectoryInfo(LocalSettings.TempPath)
                            .GetFiles(Path.GetFileNameWithoutExtension(thumbnailPath) + " - *.png")
                            .OrderByDescending(f => f.LastWriteTimeUtc)
                            .FirstOrDefault()?.FullName;
                        if (exported != null)
                        {
                            File.Copy(exported, thumbnailPath, true);
                            File.Delete(exported);
                        }
                    }

                    var preview = FamilyGeometryExtractor.ExtractFromFamilyDocument(familyDoc);
                    var body = new FamilyCreateModel
                    {
                        familyRevitVersion = version,
                        originalCategoryId = item.CategoryId,
                        categories = new List<string> { item.CategoryName }
                    };
                    // Without a preview, null paths are passed for the three 3D preview files.
                    var response = FamilyHubService.UploadFamilyAsync(thumbnailPath, familyPath, body,
                        preview?.TrackingFilePath, preview?.GeometryFilePath, preview?.InformationFilePath).GetAwaiter().GetResult();

                    if (response.success)
                    {
                        uploaded++;
                        OnBatchUploadProgress?.Invoke(item.FamilyName, "Lastet opp", "OK", true);
                    }
                    else
                        OnBatchUploadProgress?.Invoke(item.FamilyName, response.message ?? response.statusCode.ToString(), "ERROR", true);
                }
                catch (Exception ex)
                {
                    OnBatchUploadProgress?.Invoke(item.FamilyName, ex.Message, "ERROR", true);
                }
                finally
                {
                    familyDoc.Close(false);
                    try { File.Delete(familyPath); File.Delete(thumbnailPath); } catch (Exception) { }
                }
            }
            // The final call passes false to end the batch. The total counts skipped and failed
            // families as well as uploaded ones.
            OnBatchUploadProgress?.Invoke(null, $"{uploaded} av {SelectedFamilies.Count} familier lastet opp", "OK", false);
        }
    }
}
