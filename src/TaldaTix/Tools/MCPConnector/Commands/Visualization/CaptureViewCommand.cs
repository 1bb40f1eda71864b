/*
 * Turns a Revit view into a JPEG image and returns it as base64 in a result dictionary. Execute
 * clamps the requested size, creates a unique temporary folder and picks a capture by mode: the
 * active view, a sheet or view found by name, or a throwaway isometric 3D view around given
 * elements. Each capture builds ImageExportOptions and calls ExportAndEncode, which writes the
 * image into that folder, reads it back, shrinks it and re-encodes it; the capture then adds view
 * metadata. The target mode works inside a transaction that is rolled back after encoding, and the
 * temporary folder is deleted on every path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;
using Color = Autodesk.Revit.DB.Color;

namespace TaldaTix.Tools.MCPConnector.Commands.Visualization
{
    /// <summary>
    /// מצב "צפייה" — מאפשר ל-AI לראות את המודל.
    ///
    /// התמונה מיוצאת מ-Revit (ImageExportOptions), מוקטנת במידת הצורך,
    /// מקודדת מחדש כ-JPEG ומוחזרת כ-base64 בתגובה.
    ///
    /// שלושה מצבים, לפי "mode":
    ///  • "view"   — התמונה של התצוגה הפעילה (ברירת מחדל)
    ///  • "sheet"  — התמונה של גיליון או תצוגה שנמצאו לפי שם/מספר
    ///  • "target" — תצוגה אייסומטרית זמנית סביב אלמנטים ספציפיים (elementIds), עם בידוד לפי בקשה
    ///
    /// פרמטרים: mode, sheet, elementIds, direction, style, size, tint.
    /// </summary>
    public class CaptureViewCommand : RevitMCPCommandBase
    {
        //MARK: Constants

        /// <summary>ברירות מחדל — מאוזנות בין איכות הראייה לגודל ההודעה.</summary>
        private const int DefaultSize = 1568;
        /// <summary>
        /// Lower bound for the longest image side in pixels; Execute clamps any requested size into
        /// the range 400 to DefaultSize.
        /// </summary>
        private const int MinSize = 400;
        /// <summary>
        /// Quality value passed to the System.Drawing JPEG encoder when the export is re-encoded.
        /// </summary>
        private const long JpegQuality = 80L;

        /// <summary>כיוונים מוכרים → וקטור מבט (מהמצלמה אל התמונה).</summary>
        private static readonly Dictionary<string, XYZ> Directions = new(StringComparer.OrdinalIgnoreCase)
        {
            ["iso"] = new XYZ(-1, 1, -1),
            ["isoBack"] = new XYZ(1, 1, -1),
            ["isoBottom"] = new XYZ(-1, -1, -1),
            ["isoBottomBack"] = new XYZ(1, -1, -1),
            ["top"] = new XYZ(0, 0, -1),
            ["front"] = new XYZ(0, 1, 0),
            ["back"] = new XYZ(0, -1, 0),
            ["right"] = new XYZ(1, 0, 0),
            ["left"] = new XYZ(-1, 0, 0),
        };

        /// <summary>סגנונות מוכרים.</summary>
        private static readonly Dictionary<string, DisplayStyle> Styles = new(StringComparer.OrdinalIgnoreCase)
        {
            ["wireframe"] = DisplayStyle.Wireframe,
            ["hiddenLine"] = DisplayStyle.HLR,
            ["shaded"] = DisplayStyle.Shading,
            ["shadedEdges"] = DisplayStyle.ShadingWithEdges,
            ["flatColors"] = DisplayStyle.FlatColors,
            ["realistic"] = DisplayStyle.Realistic,
        };

        //MARK: Command Execution

        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            // Leaves early with the prepared error response when the check fails, because the
            // lines below dereference ActiveUIDocument.
            if (!IsDocumentAvailable(uiApp, out var errorResponse))
                return errorResponse;

            var doc = uiApp.ActiveUIDocument.Document;
            // A missing mode falls back to K.C072.A2, the same constant as the first case label,
            // so an empty request captures the active view. Lowering the text lets the switch
            // match regardless of case.
            var mode = (ReadString(data, K.C072.A1) ?? K.C072.A2).ToLowerInvariant();
            // Clamps to MinSize..DefaultSize: a request of 3000 becomes 1568, a request of 100
            // becomes 400, and a missing or unreadable value gives 1568.
            var size = Math.Max(MinSize, Math.Min(DefaultSize, ReadInt(data, K.C072.A3) ?? DefaultSize));

            // Started before any work, so the elapsed time reported in the response covers folder
            // setup, export and encoding.
            var sw = Stopwatch.StartNew();
            // Each call gets a fresh GUID-named folder. ExportAndEncode relies on this, because it
            // takes the first image file it finds in the folder.
            var tempDir = Path.Combine(Path.GetTempPath(), K.C072.A4 + Guid.NewGuid().ToString(K.C073.A1));

            try
            {
                // Created before dispatch because every capture path writes its export into this
                // folder.
                Directory.CreateDirectory(tempDir);

                Dictionary<string, object> response;
                switch (mode)
                {
                    case K.C072.A2:
                        response = CaptureActiveView(doc, tempDir, size);
                        break;
                    case K.C072.A5:
                        response = CaptureSheet(doc, data, tempDir, size);
                        break;
                    case K.C072.A6:
                        response = CaptureTarget(doc, data, tempDir, size);
                        break;
                    default:
                        // An unknown mode returns an error here; the finally block still removes
                        // the empty folder.
                        return CreateErrorResult(K.C072.A7 + mode + K.C074.A1);
                }

                // רק אם הצילום עצמו הצליח — מוסיפים מטא-דאטה
                if (response.TryGetValue(K.C042.A4, out var success) && success is bool ok && !ok)
                    return response;

                // Reached only when the capture did not report a false bool under K.C042.A4.
                // Failed responses go back unchanged, without the mode and timing entries.
                response[K.C072.A1] = mode;
                response[K.C075.A1] = sw.ElapsedMilliseconds;

                return response;
            }
            catch (Exception ex)
            {
                // Export failures end here as an error result carrying the exception message.
                // These include the missing-file exception from ExportAndEncode and Revit API
                // errors.
                return CreateErrorResult(K.C072.A8 + ex.Message);
            }
            finally
            {
                // ניקוי הקובץ הזמני — תמיד, גם במקרה של שגיאה
                try { if (Directory.Exists(tempDir)) Directory.Delete(tempDir, true); } catch { }
            }
        }

        //MARK: Capture by mode

        /// <summary>מצלם את התצוגה הפעילה כפי שהיא (ללא שינוי).</summary>
        private Dictionary<string, object> CaptureActiveView(Document doc, string tempDir, int size)
        {
            var view = doc.ActiveView;
            if (view == null)
                return CreateErrorResult(K.C072.A9);

            // Views that CanBePrinted rejects, such as schedules and browsers, get an error naming
            // the view and its type instead of an export attempt.
            if (!CanBePrinted(view))
                return CreateErrorResult(K.C072.A10 +
                    view.Name + K.C072.A11 + view.ViewType + K.C072.A12);

            var options = NewExportOptions(tempDir, size);
            // Exports the region currently visible in the active view instead of a listed set of
            // views.
            options.ExportRange = ExportRange.VisibleRegionOfCurrentView;

            var result = ExportAndEncode(doc, options, tempDir, size);
            AddViewMetadata(result, doc, view);
            result[K.C072.A13] = K.C072.A14 + view.Name + K.C072.A15;
            return result;
        }

        /// <summary>מייצא גיליון או תצוגה שנמצאו לפי שם או מספר.</summary>
        private Dictionary<string, object> CaptureSheet(Document doc, JsonElement data, string tempDir, int size)
        {
            var sheetName = ReadString(data, K.C072.A5);
            if (string.IsNullOrWhiteSpace(sheetName))
                return CreateErrorResult(K.C072.A16);

            // Trimming lets padded input still match names exactly. FindView reports ambiguity or
            // near matches through its error text, which becomes the error result.
            var view = FindView(doc, sheetName.Trim(), out var error);
            if (view == null)
                return CreateErrorResult(error);

            if (!CanBePrinted(view))
                return CreateErrorResult(K.C072.A17 +
                    view.Name + K.C072.A11 + view.ViewType + K.C072.A18);

            var options = NewExportOptions(tempDir, size);
            options.ExportRange = ExportRange.SetOfViews;
            // Only the single matched view or sheet goes into the export set, so one image lands
            // in the temporary folder.
            options.SetViewsAndSheets(new List<ElementId> { view.Id });

            var result = ExportAndEncode(doc, options, tempDir, size);
            AddViewMetadata(result, doc, view);
            result[K.C072.A13] = K.C072.A19 + GetSheetDescription(view) + K.C072.A20;
            return result;
        }

        /// <summary>
        /// מייצא תצוגה זמנית: מצלמה אייסומטרית סביב האלמנטים המבוקשים, עם בידוד לפי בקשה.
        /// הכול בתוך Transaction שמבוטל בסוף — כך המודל לא משתנה, גם אם הייצוא נכשל.
        /// </summary>
        private Dictionary<string, object> CaptureTarget(Document doc, JsonElement data, string tempDir, int size)
        {
            // An empty id list stops here, before any transaction or view is created.
            var idSet = ElementIds.Read(data, doc, K.C072.A21);
            if (idSet.Count == 0)
                return CreateErrorResult(K.C076.A1);

            // Missing direction and style fall back to K.C072 defaults. Lowering is harmless
            // because both dictionaries compare keys case-insensitively. An unknown name returns
            // an error listing the accepted keys.
            var directionName = (ReadString(data, K.C077.A1) ?? K.C072.A22).ToLowerInvariant();
            if (!Directions.TryGetValue(directionName, out var direction))
                return CreateErrorResult(K.C076.A2 + directionName +
                    K.C076.A3 + string.Join(K.C078.A1, Directions.Keys) + K.C028.A2);

            var styleName = (ReadString(data, K.C077.A2) ?? K.C072.A23).ToLowerInvariant();
            if (!Styles.TryGetValue(styleName, out var displayStyle))
                return CreateErrorResult(K.C076.A4 + styleName +
                    K.C076.A3 + string.Join(K.C078.A1, Styles.Keys) + K.C028.A2);

            // Null when none of the ids yields a bounding box, for example when every id points at
            // a missing element.
            var box = GetElementsBoundingBox(doc, idSet);
            if (box == null)
                return CreateErrorResult(K.C076.A5);

            // סוג התצוגה התלת-ממדית הראשון הקיים
            var viewFamilyType = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(t => t.ViewFamily == ViewFamily.ThreeDimensional);
            // Without a 3D view family type no isometric view can be created, so the command stops
            // before opening a transaction.
            if (viewFamilyType == null)
                return CreateErrorResult(K.C072.A24);

            // Every model change below happens inside this transaction, which is never committed.
            // The finally block rolls it back, discarding the new view, its isolation and its
            // overrides after the image has been encoded.
            using var transaction = new Transaction(doc, K.C072.A25);
            transaction.Start();
            try
            {
                // CreateIsometric needs the open transaction; the view exists only until the
                // rollback.
                var view3D = View3D.CreateIsometric(doc, viewFamilyType.Id);
                view3D.DetailLevel = ViewDetailLevel.Fine;
                view3D.DisplayStyle = displayStyle;
                view3D.CropBoxActive = false;                           // ללא חיתוך תיבה

                // תיבת חתך = תיבת האלמנטים + מרווח; המצלמה בכיוון הנבחר
                view3D.IsSectionBoxActive = true;
                // The section box is the padded element box from GetElementsBoundingBox, so
                // geometry outside it is cut away around the targets.
                view3D.SetSectionBox(box);

                // Up is the world Z axis with its part along forward removed, then normalized, so
                // it is perpendicular to the view direction. For iso, forward is about (-0.577,
                // 0.577, -0.577) and up becomes about (-0.41, 0.41, 0.82). A near-vertical forward
                // such as top (0, 0, -1) would leave a zero vector, so the Y axis is used instead.
                var forward = direction.Normalize();
                var up = Math.Abs(forward.Z) > 0.99 ? XYZ.BasisY : (XYZ.BasisZ - forward * forward.Z).Normalize();
                var center = (box.Min + box.Max) / 2.0;
                var extent = (box.Max - box.Min).GetLength();
                // The eye sits two box diagonals back from the centre, against the view direction.
                // A box with a 10 ft diagonal puts the eye 20 ft from the centre, outside the
                // section box.
                var eye = center - forward * (extent * 2.0);
                view3D.SetOrientation(new ViewOrientation3D(eye, up, forward));

                // בידוד אלמנטים לפי בקשה (זמני → קבוע)
                if (ReadFlag(data, K.C072.A26))
                {
                    // Isolation is applied as a temporary hide/isolate and then made part of the
                    // view's permanent hidden state; both disappear with the rollback.
                    view3D.IsolateElementsTemporary(idSet);
                    view3D.ConvertTemporaryHideIsolateToPermanent();
                }

                // צביעת האלמנטים בצבע שהתבקש
                if (TryReadTintColor(data, out var tintColor))
                    ApplyColorFill(doc, view3D, idSet, tintColor);

                // A tint is applied only when the request holds a complete colour object.
                // Regenerating makes the orientation, section box, isolation and overrides take
                // effect before ExportImage reads the view.
                doc.Regenerate();

                var options = NewExportOptions(tempDir, size);
                options.ExportRange = ExportRange.SetOfViews;
                // Exports the temporary view by its id while the transaction is still open, so the
                // export sees the uncommitted view.
                options.SetViewsAndSheets(new List<ElementId> { view3D.Id });

                // The base64 image is built here, before the rollback in finally, so the returned
                // data does not depend on the discarded view.
                var result = ExportAndEncode(doc, options, tempDir, size);

                // פילוח האלמנטים לפי קטגוריה
                var categoryBreakdown = idSet
                    .Select(id => doc.GetElement(id)?.Category?.Name ?? K.C072.A27)
                    .GroupBy(name => name)
                    .OrderByDescending(g => g.Count())
                    .ToDictionary(g => g.Key, g => (object)g.Count());

                // Target results skip AddViewMetadata, so the K.C072.A5 entry names the direction
                // instead of a sheet.
                result[K.C072.A5] = K.C072.A28 + directionName;
                result[K.C086.A1] = K.C072.A30;
                result[K.C077.A2] = styleName;
                // Reports the full id count, at most the first 200 ids as text, and whether
                // isolation was requested. It also gives counts per category name, where missing
                // elements or categories fall under K.C072.A27.
                result[K.C072.A6] = new Dictionary<string, object>
                {
                    [K.C079.A1] = idSet.Count,
                    [K.C072.A32] = idSet.Take(200).Select(ElementIds.Text).ToList(),
                    [K.C080.A1] = categoryBreakdown,
                    [K.C072.A33] = ReadFlag(data, K.C072.A26),
                };
                result[K.C072.A13] = K.C072.A35 + idSet.Count +
                    K.C072.A36 + directionName + K.C072.A37;
                return result;
            }
            finally
            {
                // The status is still Started on every path, because nothing commits. This rolls
                // back both after a successful return and after an exception from the export.
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();
            }
        }

        //MARK: Export helpers

        /// <summary>אפשרויות ייצוא תמונה בגודל שנבחר.</summary>
        private static ImageExportOptions NewExportOptions(string dir, int size)
        {
            // PixelSize works with the horizontal fit direction, and PNG is requested for both
            // hidden-line/wireframe and shaded views. A fixed file name is enough because each
            // call has its own folder.
            return new ImageExportOptions
            {
                FilePath = Path.Combine(dir, K.C081.A1),
                ZoomType = ZoomFitType.FitToPage,
                FitDirection = FitDirectionType.Horizontal,
                PixelSize = size,
                ImageResolution = ImageResolution.DPI_150,
                HLRandWFViewsFileType = ImageFileType.PNG,
                ShadowViewsFileType = ImageFileType.PNG,
            };
        }

        /// <summary>
        /// מייצא, מקטין במידת הצורך ל-size ומקודד מחדש כ-JPEG ב-base64.
        /// </summary>
        private static Dictionary<string, object> ExportAndEncode(
            Document doc, ImageExportOptions options, string tempDir, int size)
        {
            // ExportImage writes into tempDir; the folder is then searched by extension rather
            // than by opening FilePath directly.
            doc.ExportImage(options);

            var imagePath = Directory.GetFiles(tempDir)
                .FirstOrDefault(f => f.EndsWith(K.C082.A1, StringComparison.OrdinalIgnoreCase)
                                  || f.EndsWith(K.C083.A1, StringComparison.OrdinalIgnoreCase));
            // If no matching file is found, the method throws; Execute catches this and returns an
            // error result.
            if (imagePath == null)
                throw new InvalidOperationException(K.C072.A38);

            // Image.FromFile keeps the file open until disposal. The using releases it before
            // Execute's finally deletes the folder.
            using var image = Image.FromFile(imagePath);

            // התאמה לגבול הגבוה (size) — בלי הגדלה
            var scale = Math.Min(1.0, (double)size / Math.Max(image.Width, image.Height));
            // Scale never exceeds 1, so images are only shrunk. A 2000x1000 export with size 1568
            // gives scale 0.784 and 1568x784, while an 800x600 export stays 800x600. Max(1, …)
            // keeps a very thin image from rounding to zero pixels.
            var newW = Math.Max(1, (int)Math.Round(image.Width * scale));
            var newH = Math.Max(1, (int)Math.Round(image.Height * scale));

            using var bitmap = new Bitmap(newW, newH);
            using (var g = Graphics.FromImage(bitmap))
            {
                // Filling white first makes transparent regions of the PNG come out white in the
                // JPEG, which has no alpha channel.
                g.Clear(System.Drawing.Color.White);                   // רקע דף
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.DrawImage(image, 0, 0, newW, newH);
            }

            // Looks up the built-in JPEG codec so the quality parameter can be passed; First
            // throws if none is registered, and Execute reports that as an error.
            var encoder = ImageCodecInfo.GetImageEncoders()
                .First(e => e.FormatID == ImageFormat.Jpeg.Guid);
            using var encoding = new EncoderParameters(1);
            using var stream = new MemoryStream();
            encoding.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, JpegQuality);
            bitmap.Save(stream, encoder, encoding);

            // The true value under K.C042.A4 is the flag Execute checks before adding mode and
            // timing. Width and height are the final encoded size.
            return new Dictionary<string, object>
            {
                [K.C042.A4] = true,
                [K.C084.A1] = K.C084.A2,
                [K.C009.A1] = Convert.ToBase64String(stream.ToArray()),
                [K.C085.A1] = newW,
                [K.C085.A2] = newH,
            };
        }

        /// <summary>מטא-דאטה על תצוגה — כולל ספירת אלמנטי מודל לפי קטגוריה.</summary>
        private static void AddViewMetadata(Dictionary<string, object> result, Document doc, View view)
        {
            // Sets K.C072.A5 to the view's description: sheet number and name for sheets,
            // otherwise the view name.
            result[K.C072.A5] = GetSheetDescription(view);
            result[K.C072.A39] = ElementIds.Text(view.Id);
            result[K.C086.A1] = view.ViewType.ToString();

            // Any exception from reading Scale is swallowed so metadata never fails the capture;
            // only positive scales are added.
            try
            {
                if (view.Scale > 0)
                    result[K.C087.A1] = K.C087.A2 + view.Scale;
            }
            catch { }

            // Sheets list up to 50 placed views by name and type, skipping ids that are not views.
            // They then return without the element count below.
            if (view is ViewSheet sheet)
            {
                // גיליון — רשימת התצוגות שמוצבות עליו
                result[K.C072.A40] = sheet.GetAllPlacedViews()
                    .Select(id => doc.GetElement(id) as View)
                    .Where(v => v != null)
                    .Select(v => v.Name + K.C028.A3 + v.ViewType + K.C072.A18)
                    .Take(50)
                    .ToList();
                return;
            }

            // ספירת אלמנטי מודל בתצוגה לפי קטגוריה
            var perCategory = new Dictionary<string, int>();
            var elementCount = 0;
            // Collecting with the view id limits the scan to elements in that view. Element types
            // are excluded, and only model categories are counted, so annotations and elements
            // without a category are skipped.
            foreach (var element in new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType())
            {
                var cat = element.Category;
                if (cat == null || cat.CategoryType != CategoryType.Model)
                    continue;
                elementCount++;
                perCategory[cat.Name] = perCategory.TryGetValue(cat.Name, out var n) ? n + 1 : 1;
            }
            // The total counts every model element found, while the per-category map keeps only
            // the 12 largest categories.
            result[K.C072.A6] = new Dictionary<string, object>
            {
                [K.C079.A1] = elementCount,
                [K.C080.A1] = perCategory.OrderByDescending(kv => kv.Value).Take(12).ToDictionary(kv => kv.Key, kv => (object)kv.Value),
            };
        }

        //MARK: View / category lookup

        /// <summary>מוצא תצוגה לפי מזהה, שם או מספר גיליון — בלי רגישות לאותיות גדולות/קטנות.</summary>
        private static View FindView(Document doc, string name, out string error)
        {
            // error stays null only when a view is returned.
            error = null;

            // מזהה מספרי של אלמנט
            if (long.TryParse(name, out var id))
            {
                // A numeric name is tried as an element id first. If that id is not a view, or is
                // a template, the search falls through to names, so a sheet number such as 101 can
                // still match.
                var byId = doc.GetElement(ElementIds.From(id)) as View;
                if (byId != null && !byId.IsTemplate)
                    return byId;
            }

            // כל התצוגות שאינן תבניות
            var views = new FilteredElementCollector(doc)
                .OfClass(typeof(View)).Cast<View>().Where(v => !v.IsTemplate).ToList();

            // התאמה מדויקת
            var exact = views.Where(v =>
                string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase)
                || (v is ViewSheet vs && (string.Equals(vs.SheetNumber, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(GetSheetDescription(vs), name, StringComparison.OrdinalIgnoreCase)))).ToList();
            // An exact match compares, ignoring case, the view name and, for sheets, the sheet
            // number and the number-plus-name description. One match wins. Several matches produce
            // an error listing up to 10 with ids and types, so the caller can retry with an id.
            if (exact.Count == 1)
                return exact[0];
            if (exact.Count > 1)
            {
                error = K.C072.A41 + name +
                    K.C072.A42 + string.Join(K.C088.A1, exact.Take(10).Select(v => ElementIds.Text(v.Id) + K.C028.A3 + v.ViewType + K.C072.A18));
                return null;
            }

            // התאמה חלקית — מציעים מועמדים
            var contains = views.Where(v => CanBePrinted(v)
                && GetSheetDescription(v).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            // Partial matches are only suggested, never chosen. Printable views whose description
            // contains the text are listed in the error, up to 15, and null is returned.
            if (contains.Count > 0)
            {
                error = K.C072.A43 + name +
                    K.C072.A44 + string.Join(K.C088.A1, contains.Take(15).Select(v =>
                        K.C072.A17 + GetSheetDescription(v) + K.C072.A11 + v.ViewType + K.C078.A1 + ElementIds.Text(v.Id) + K.C072.A18)) +
                    K.C028.A2;
                return null;
            }

            // When neither an exact nor a partial match exists, a plain not-found error is
            // returned.
            error = K.C072.A46 + name + K.C072.A47;
            return null;
        }

        //MARK: Presentation helpers

        /// <summary>תיאור תצוגה: מספר ושם לגיליון, אחרת שם התצוגה.</summary>
        private static string GetSheetDescription(View view)
        {
            // Used both for display and for exact matching in FindView, so changing the separator
            // changes which sheet inputs match.
            return view is ViewSheet sheet
                ? sheet.SheetNumber + K.C089.A1 + sheet.Name
                : view.Name;
        }

        /// <summary>האם ניתן לייצא את התצוגה כתמונה.</summary>
        private static bool CanBePrinted(View view)
        {
            // These view types are refused outright; for every other type, View.CanBePrinted
            // decides.
            switch (view.ViewType)
            {
                case ViewType.Undefined:
                case ViewType.Schedule:
                case ViewType.ProjectBrowser:
                case ViewType.Report:
                case ViewType.SystemBrowser:
                case ViewType.ColumnSchedule:
                case ViewType.PanelSchedule:
                case ViewType.Internal:
                    return false;
            }
            return view.CanBePrinted;
        }

        /// <summary>תיבה חוסמת לכל האלמנטים, עם מרווח.</summary>
        private static BoundingBoxXYZ GetElementsBoundingBox(Document doc, List<ElementId> ids)
        {
            XYZ min = null, max = null;
            foreach (var id in ids)
            {
                // get_BoundingBox(null) gives the model-space box, independent of any view.
                // Missing elements and elements without a box are skipped.
                var box = doc.GetElement(id)?.get_BoundingBox(null);
                if (box == null)
                    continue;
                // Min and max grow coordinate by coordinate, so the result encloses every box even
                // when the elements are far apart.
                min = min == null ? box.Min : new XYZ(Math.Min(min.X, box.Min.X), Math.Min(min.Y, box.Min.Y), Math.Min(min.Z, box.Min.Z));
                max = max == null ? box.Max : new XYZ(Math.Max(max.X, box.Max.X), Math.Max(max.Y, box.Max.Y), Math.Max(max.Z, box.Max.Z));
            }
            if (min == null || max == null)
                return null;

            // מרווח — 15% מהמימד הגדול, לפחות 30 ס"מ
            var diff = max - min;
            // 0.9842519685039369 is 0.3 m in Revit's internal feet. A 10 x 4 x 3 ft set is padded
            // by 1.5 ft on every side, while a 2 ft object is padded by the 0.98 ft floor.
            var padding = Math.Max(Math.Max(diff.X, Math.Max(diff.Y, diff.Z)) * 0.15, 0.9842519685039369);
            var pad = new XYZ(padding, padding, padding);
            return new BoundingBoxXYZ { Min = min - pad, Max = max + pad };
        }

        /// <summary>
        /// צובע את האלמנטים בתצוגה: קו + מילוי בצבע אחיד.
        /// אם אין דוגמת מילוי מלאה — רק הקו.
        /// </summary>
        private static void ApplyColorFill(Document doc, View view, List<ElementId> ids, Color color)
        {
            // The first solid fill pattern found is used; without one, only the projection line
            // colour is overridden.
            var solidFill = new FilteredElementCollector(doc)
                .OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>()
                .FirstOrDefault(fp => fp.GetFillPattern().IsSolidFill);

            var overrides = new OverrideGraphicSettings();
            overrides.SetProjectionLineColor(color);
            if (solidFill != null)
            {
                overrides.SetSurfaceForegroundPatternId(solidFill.Id);
                overrides.SetSurfaceForegroundPatternColor(color);
            }

            // The same override settings are applied to each id, replacing any earlier override of
            // that element in this view.
            foreach (var id in ids)
                view.SetElementOverrides(id, overrides);
        }

        //MARK: Argument readers

        /// <summary>מפענח צבע מאובייקט {r,g,b}.</summary>
        private static bool TryReadTintColor(JsonElement data, out Color color)
        {
            // The tint must be an object with three integer properties. A missing property or
            // non-integer value throws inside the try and yields false, so no tint is applied and
            // no error is reported.
            color = null;
            if (data.ValueKind != JsonValueKind.Object
                || !data.TryGetProperty(K.C090.A1, out var t) || t.ValueKind != JsonValueKind.Object)
                return false;

            try
            {
                color = new Color(
                    (byte)t.GetProperty(K.C091.A1).GetInt32(),
                    (byte)t.GetProperty(K.C091.A2).GetInt32(),
                    (byte)t.GetProperty(K.C091.A3).GetInt32());
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static string ReadString(JsonElement data, string prop)
        {
            if (data.ValueKind != JsonValueKind.Object || !data.TryGetProperty(prop, out var p))
                return null;
            // Numbers come back as their JSON text, so a numeric sheet value such as 101 reaches
            // FindView as a string. Any other kind counts as missing.
            return p.ValueKind == JsonValueKind.String ? p.GetString()
                : p.ValueKind == JsonValueKind.Number ? p.ToString()
                : null;
        }

        private static int? ReadInt(JsonElement data, string prop)
        {
            if (data.ValueKind != JsonValueKind.Object || !data.TryGetProperty(prop, out var p))
                return null;
            // Accepts a JSON number that fits in Int32 or a string that parses as one. Anything
            // else is null, which Execute turns into DefaultSize.
            if (p.ValueKind == JsonValueKind.Number && p.TryGetInt32(out var n))
                return n;
            return p.ValueKind == JsonValueKind.String && int.TryParse(p.GetString(), out var s) ? s : null;
        }

        /// <summary>true רק אם הערך הוא JSON true.</summary>
        private static bool ReadFlag(JsonElement data, string prop)
        {
            // A string "true" or a number 1 reads as false.
            return data.ValueKind == JsonValueKind.Object
                && data.TryGetProperty(prop, out var p)
                && p.ValueKind == JsonValueKind.True;
        }
    }
}
