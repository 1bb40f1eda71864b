/*
 * Computes formwork areas for structural elements in a Revit model and can draw the results as
 * DirectShape geometry. Execute shows the settings dialog, collects elements from the current
 * model or from a linked model, and passes them to RunCreateFormwork. RunHeadless reaches the same
 * method without any UI and returns a dictionary report. For each element, the faces selected by
 * orientation are triangulated and the solids of touching elements are subtracted from them, with
 * the removed area booked against each neighbour's category. Shared area parameters are ensured
 * and bound before the main transaction starts, because that step commits its own transactions;
 * the results are then written to the picked element, to its DirectShape, or to both.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.ProjectParameterData;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Models.WarningSwallower;
using TaldaTix.Tools.Formwork.Models;
using TaldaTix.Tools.Formwork.ViewModels;
using TaldaTix.Tools.Formwork.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.Formwork.Commands
{
    /// <summary>
    /// Manual mode lets the command open, commit and roll back its own transactions, which both
    /// RunCreateFormwork and CreateSharedParameters do on doc.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Formwork : TaldaTix.Models.RevitCommand.RevitBaseCommand
    {
        /// <summary>
        /// Product key this command reports to its base class.
        /// </summary>
        protected override string ProductKey => TaldaTix.Models.Licensing.ProductKeys.Formwork;

        /// <summary>
        /// Entry point from the Revit UI. It returns OkResult when the dialog is closed without
        /// confirming, CancelResult when the user aborts picking, an error when nothing was picked,
        /// and otherwise whatever RunCreateFormwork returns. In current-model mode linkDoc and
        /// revitLinkTransform stay null, and RunCreateFormwork reads that as the elements belonging
        /// to doc itself.
        /// </summary>
        public override TaldaTix.Models.RevitCommand.IRevitBaseCommandResult Execute()
        {
            // create link variable
            Document linkDoc = null;

            // create transform
            Transform revitLinkTransform = null;

            // init to call ui
            frmFormwork viewUI = new frmFormwork();
            // ShowDialog blocks until the window closes. DialogResult is true only when the dialog
            // was confirmed, and its view model carries every option read below.
            viewUI.ShowDialog();

            // check close ui
            if (viewUI.DialogResult == true)
            {
                // var selected
                ISelectionFilter selectionFilter = null;

                // Collects the elements to process from whichever selection mode was chosen; it
                // stays empty only if nothing was picked.
                List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();

                // check select link
                if (viewUI.viewModel.LinkModelChecked == true)
                {
                    // for link model
                    selectionFilter = new FormworkSelectionFilter(viewUI.viewModel.CategoryChecked, doc);
                    IList<Reference> references;
                    try
                    {
                        // When picking linked elements, Revit passes the link instance to
                        // AllowElement and the linked reference to AllowReference. The filter was
                        // given doc, so it accepts every instance and decides by the category of
                        // the element inside the link. Pressing Esc raises
                        // OperationCanceledException.
                        references = uiDoc.Selection.PickObjects(ObjectType.LinkedElement, selectionFilter);
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Nothing has been changed in the model yet, so cancelling here needs no
                        // rollback.
                        return this.CancelResult();
                    }


                    // Each reference points to a RevitLinkInstance in the host through ElementId,
                    // and to the element inside the link through LinkedElementId.
                    foreach (Reference reference in references)
                    {
                        RevitLinkInstance RevitLinkInstance = doc.GetElement(reference.ElementId) as RevitLinkInstance;

                        // The linked document cannot be edited from the host. For that reason
                        // RunCreateFormwork does not write parameters onto the picked elements in
                        // this mode. GetTotalTransform, read next, maps link coordinates into host
                        // coordinates for the geometry helpers.
                        linkDoc = RevitLinkInstance.GetLinkDocument();

                        // get transform
                        revitLinkTransform = RevitLinkInstance.GetTotalTransform();

                        // The element is looked up in the link document, so every later geometry
                        // and contact query must also receive linkDoc.
                        Autodesk.Revit.DB.Element ele = linkDoc.GetElement(reference.LinkedElementId);

                        elements.Add(ele);
                    }
                }
                else
                {
                    // for current file
                    selectionFilter = new FormworkSelectionFilter(viewUI.viewModel.CategoryChecked, null);
                    // Current-model selection goes through the shared selection helper with the
                    // category-only filter, which has a null document. AllowElement alone
                    // therefore decides what can be picked.
                    var selectionResult = Helper.RevitUtils.ElementSelectionHelper.Select(
                        uiDoc,
                        selectionFilter,
                        LanguageModel.Instance.ToolForm.ElementSelectionForm.Elements,
                        "901a5b48-4a35-4631-a2eb-b7fce3b79e0a",
                        null);
                    // A cancelled selection ends the command before any transaction is opened.
                    if (selectionResult.Cancelled)
                    {
                        return this.CancelResult();
                    }
                    elements = selectionResult.Elements;
                }


                // Guards the empty case. RunCreateFormwork divides the progress range by the
                // element count, so it needs at least one element.
                if (!elements.Any())
                {
                    return this.ErrorResult(
                        RevitCommandErrorCode.SELECT_ELEMENTS_BEFORE_RUN);
                }

                // Interactive runs collect no summary, so the summary?.Add call in the element
                // loop is skipped.
                return RunCreateFormwork(viewUI.viewModel, elements, linkDoc, revitLinkTransform, null);
            }
            else
            {
                // Closing the dialog without confirming counts as a normal end, not as a cancel.
                return this.OkResult();
            }
        }

        /// <summary>
        /// Shared worker for both entry points. Shared parameters are ensured first, outside t,
        /// because CreateSharedParameters commits its own transactions and Revit does not let a
        /// second transaction start while t is open. The material and the DirectShape types are
        /// then created inside t. Each element gets one DirectShape and one result model.
        /// Cancelling rolls t back and returns OK, and finishing commits t. summary may be null.
        /// </summary>
        private TaldaTix.Models.RevitCommand.IRevitBaseCommandResult RunCreateFormwork(FormworkViewModel viewModel, List<Autodesk.Revit.DB.Element> elements, Document linkDoc, Transform revitLinkTransform, FormworkRunSummary summary)
        {
            // create shared parameters
            bool haveSharedParameters = this.CreateSharedParameters(
                doc, uiApp, viewModel.Settings);

            // Without the parameters the area values could not be stored, so the run stops before
            // t is started.
            if (haveSharedParameters == false)
            {
                return this.ErrorResult(LanguageModel.Instance.ToolForm.FormworkForm.MissingSharedParameters);
            }

            // In interactive runs t is the command's transaction field. In RunHeadless it is the
            // transaction built there with the warning preprocessor attached.
            t.Start(LanguageModel.Instance.ToolForm.FormworkForm.RunFormworkCommence);

            // Create Formwork material
            ElementId materialId = this.CreateFormworkMaterial(doc, viewModel.Settings);

            // create direct shape builder
            DirectShapeTypesModel directShapeTypeModel = new DirectShapeTypesModel();
            // Creates one DirectShapeType per category, eight in all. A type already registered in
            // the document's DirectShapeLibrary under the same definition name is reused rather
            // than duplicated.
            directShapeTypeModel.DirectShapeTypeColumn = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.Column, DirectShapeDefinitionId.COLUMN, BuiltInCategory.OST_StructuralColumns);
            directShapeTypeModel.DirectShapeTypeFraming = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.StructuralFraming, DirectShapeDefinitionId.FRAMING, BuiltInCategory.OST_StructuralFraming);
            directShapeTypeModel.DirectShapeTypeFloor = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.Floor, DirectShapeDefinitionId.FLOOR, BuiltInCategory.OST_Floors);
            directShapeTypeModel.DirectShapeTypeFoundation = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.StructuralFoundation, DirectShapeDefinitionId.FOUNDATION, BuiltInCategory.OST_StructuralFoundation);
            directShapeTypeModel.DirectShapeTypeWall = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.Wall, DirectShapeDefinitionId.WALL, BuiltInCategory.OST_Walls);
            directShapeTypeModel.DirectShapeTypeGenericModel = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.GenericModel, DirectShapeDefinitionId.GENERIC_MODEL, BuiltInCategory.OST_GenericModel);
            directShapeTypeModel.DirectShapeTypeStair = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.Stair, DirectShapeDefinitionId.STAIR, BuiltInCategory.OST_Stairs);
            // The specialty equipment type is created even when RenderBySpecialEquipmentChecked is
            // off. CreateDirectShape uses it only when that option is on.
            directShapeTypeModel.DirectShapeTypeSpecialityEquipment = this.CreateDirectShapeType(doc, LanguageModel.Instance.ToolForm.FormworkForm.SpecialityEquipment, DirectShapeDefinitionId.SPECIALITY_EQUIPMENT, BuiltInCategory.OST_SpecialityEquipment);


            // for cout progress ui
            double progressIncreament = 0;
            // Progress is shared out evenly: each element gets 100 / count percent, and each of
            // its faces gets an equal slice of that. With 4 elements, an element with 5 faces adds
            // 25 / 5 = 5 percent per face.
            double progressPercentCompleted = 100;
            // This is the count of the list the caller passed. Both entry points return before
            // reaching here when that list is empty.
            int totalElement = elements.Count();
            double percentPerEachElement = progressPercentCompleted / totalElement;
            double progressPercentPerEachFace = 0;
            // progressForm is null in headless runs. The null-conditional calls then do nothing,
            // and IsProgressCancelled stays false.
            this.progressForm?.Show();

            // Holds the ids of the DirectShapes created, so they can be deleted at the end when
            // rendering is off.
            List<ElementId> directShapeOriginalIds = new List<ElementId>();
            bool isCancelled = false;

            foreach (Autodesk.Revit.DB.Element ele in elements)
            {
                // Cancellation is checked before each element and again before each face.
                // isCancelled carries a face-level cancel out of both loops.
                if (this.IsProgressCancelled())
                {
                    isCancelled = true;
                    break;
                }

                // result collects this element's original face area and, per neighbour category,
                // the area cut away. Next, touching elements are kept only if CorrectElement
                // accepts them and they are not the element itself. Their solids, and the
                // element's own faces filtered by the face options, are then read with linkDoc and
                // the link transform passed along.
                FormworkIntersectResultModel result = new FormworkIntersectResultModel();

                // get elements contact
                List<Autodesk.Revit.DB.Element> elementsIntersect = GetElementBaseUtils.GetElementContact(ele, doc, linkDoc)
                    .Where(e => CorrectElement(e))
                    .ToList()
                    .Where(e => e.Id != ele.Id)
                    .ToList();

                // foreach element contact
                List<SolidsByElementModel> solidsByElement = this.GetAllSolidFromElements(elementsIntersect, this.doc, linkDoc, revitLinkTransform);

                // get original formwork
                List<Face> facesInput = this.GetAllFacesFromElement(ele, doc, linkDoc, revitLinkTransform, viewModel.FormworkFaceChecked);

                // listOutput receives the cut geometry for the shape. listInput keeps the uncut
                // triangulation as a fallback for SetShape.
                List<GeometryObject> listOutput = new List<GeometryObject>();
                List<GeometryObject> listInput = new List<GeometryObject>();
                // get DirectShape
                DirectShape ds = this.CreateDirectShape(doc, ele, directShapeTypeModel, viewModel.RenderBySpecialEquipmentChecked);
                // The material is assigned through the shape's category, not to the shape instance
                // itself.
                ds.Category.Material = doc.GetElement(materialId) as Material;

                // update progressPercentPerEachFace
                progressPercentPerEachFace = percentPerEachElement / facesInput.Count();

                // Progress is pushed to the window about ten times per element: every batch-size
                // counted faces, and on the face whose count equals the face total. For 25 faces
                // the batch size is Math.Max(1, 25 / 10) = 2; for 7 faces it is Math.Max(1, 0) =
                // 1, so every face updates. An element with no faces makes the per-face slice a
                // division by zero, which gives an infinite double, but the face loop then never
                // runs and the slice is never added.
                int progressUiUpdateCount = 0;
                int progressUiBatchSize = Math.Max(1, facesInput.Count / 10);
                foreach (Face originalFace in facesInput)
                {
                    // Checked per face so that a large element can be cancelled part way through.
                    if (this.IsProgressCancelled())
                    {
                        isCancelled = true;
                        break;
                    }

                    // The face normal sets the direction in which neighbour solids are shifted
                    // below.
                    XYZ normal = GeometryBaseUtils.NormalOfFace(originalFace);

                    IList<GeometryObject> triangles = new List<GeometryObject>();
                    // A face that cannot be triangulated is skipped, and its progress slice is not
                    // added.
                    try
                    {
                        // Get formwork faces
                        triangles = this.TriangulateToOneMeshGeometry(originalFace);
                    }
                    catch
                    {
                        continue;
                    }

                    // Triangulation may return nothing. Such a face adds no area, no geometry and
                    // no progress.
                    if (triangles.Any())
                    {
                        foreach (GeometryObject t in triangles)
                        {
                            // Every triangulated piece goes into listInput uncut, whatever its
                            // type.
                            listInput.Add(t);

                            Solid solidOriginalFace = null;

                            // When the builder could only salvage a Mesh, no Boolean cut is
                            // possible. The whole triangle area counts as original area, and the
                            // mesh goes to the output unchanged.
                            if (t is Mesh)
                            {
                                // A Mesh has no SurfaceArea, so get_AreaFromMesh sums its
                                // triangles instead.
                                result.OriginalArea += get_AreaFromMesh(t as Mesh);

                                listOutput.Add(t);
                            }
                            else
                            {
                                // Clone
                                solidOriginalFace = SolidUtils.Clone(t as Solid);

                                // foreach element which intersects with original element
                                foreach (SolidsByElementModel solidsByElementModel in solidsByElement)
                                {
                                    // Neighbours are handled one at a time so the removed area can
                                    // be booked against each neighbour's own category.
                                    Autodesk.Revit.DB.Element intersectedElement = solidsByElementModel.Element;

                                    // This is the area before this neighbour's solids are
                                    // subtracted. The drop after all of its solids is the area
                                    // this neighbour covers.
                                    double areaBeforeSubtract = solidOriginalFace.SurfaceArea;

                                    // Subtract for each intersected element.
                                    foreach (Solid solidFormworkIntersected in solidsByElementModel.Solids)
                                    {
                                        // The neighbour solid is moved 10 mm against the face
                                        // normal before subtracting. A neighbour lying flush on
                                        // the face then overlaps it instead of merely touching it,
                                        // so the difference can remove the covered part.
                                        Solid solidFormworkIntersectedRemoved =
                                            SolidUtils.CreateTransformed(solidFormworkIntersected,
                                                Transform.CreateTranslation(-normal * UnitBaseUtils.MmToFt(10)));
                                        // A failed Boolean operation leaves solidOriginalFace as
                                        // it was, and the loop moves on to the next solid.
                                        try
                                        {
                                            // Subtract two of them
                                            solidOriginalFace =
                                                BooleanOperationsUtils.ExecuteBooleanOperation(solidOriginalFace,
                                                    solidFormworkIntersectedRemoved,
                                                    BooleanOperationsType.Difference);
                                        }
                                        catch (Exception e)
                                        {
                                            // do nothing
                                        }
                                        
                                    }

                                    // Example: an area of 2.0 before and 1.4 after this
                                    // neighbour's solids adds 0.6 to the intersect total of the
                                    // neighbour's category. Areas are in Revit internal units,
                                    // square feet.
                                    if (solidOriginalFace.SurfaceArea < areaBeforeSubtract)
                                        result.UpdateIntersectWith(areaBeforeSubtract - solidOriginalFace.SurfaceArea, intersectedElement.Category);
                                }

                                // The cut piece goes to the shape, while the area added to the
                                // original total is that of the uncut piece t.
                                listOutput.Add(solidOriginalFace);
                                result.OriginalArea += ((Solid)t).SurfaceArea;
                            }
                        }

                        // update progressIncreament
                        progressIncreament += progressPercentPerEachFace;
                        progressUiUpdateCount++;

                        // The window receives the running total, not the increment, once per batch
                        // and again at the face whose count matches the face total.
                        if (progressUiUpdateCount % progressUiBatchSize == 0 || progressUiUpdateCount == facesInput.Count())
                            this.progressForm?.viewModel.incresment(progressIncreament);
                    }
                }

                // A cancel inside the face loop also leaves the element loop. The half-processed
                // element then gets no result, no parameters and no shape, and its empty
                // DirectShape is removed by the rollback.
                if (isCancelled)
                    break;

                // Turns the collected original and intersect areas into the formwork area held by
                // the model.
                result.CalculateFormworkArea();

                // Only RunHeadless passes a summary, which records each finished element with its
                // result for the report.
                summary?.Add(ele, result);

                // linkDoc is null in current-model runs, and only then are the values written to
                // the picked element itself. Elements of a linked document cannot be changed from
                // the host.
                if (!linkDoc.IsNotNull())
                    this.SetSharedParameterValue(ele, result);

                // The shape receives the same values only when it is kept and the option is on.
                // Its category is one of the categories the parameters are bound to.
                if (viewModel.SetValueForFormwork && viewModel.RenderFormworkChecked)
                {
                    // set value for formwork
                    this.SetSharedParameterValue(ds, result);
                }

                try
                {
                    // If Revit rejects the cut geometry, the shape falls back to the uncut
                    // triangulation, so the element still gets a visible shape.
                    ds.SetShape(listOutput);
                }
                catch (Exception e)
                {
                    ds.SetShape(listInput);
                }
                // The id is collected whether or not the shape is kept, so it can be deleted later
                // if rendering is off.
                directShapeOriginalIds.Add(ds.Id);
            }

            if (isCancelled)
            {
                this.progressForm?.Close();
                // Rolling back t undoes every shape, parameter value, material change and type
                // made in this run. The shared-parameter bindings were committed earlier in
                // separate transactions, and renames in the shared parameter file were written to
                // disk, so both remain.
                t.RollBack();

                // A cancelled run is reported as OK, not as a cancel or an error.
                return this.OkResult();
            }

            // When rendering is off, the shapes served only to compute areas and are deleted
            // before the commit. The parameter values already written to host elements stay.
            if (!viewModel.RenderFormworkChecked)
                doc.Delete(directShapeOriginalIds);

            this.progressForm?.Close();
            t.Commit();
            return this.OkResult();
        }

        /// <summary>
        /// Selection filter with two modes. With a document it serves linked-element picking and
        /// judges the element inside the link in AllowReference. Without one it judges host
        /// elements by category in AllowElement. In both modes the accepted categories are
        /// structural framing, foundations, floors, columns, stairs, walls and generic models, each
        /// only while its box is checked.
        /// </summary>
        public class FormworkSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Category check boxes from the dialog. They are read on every call, so the filter
            /// follows the values held at pick time.
            /// </summary>
            private TaldaTix.Tools.Formwork.ViewModels.FormworkCategoryViewModel _viewModel;

            /// <summary>
            /// A non-null document switches the filter to link mode.
            /// </summary>
            private Document _doc;

            public FormworkSelectionFilter(FormworkCategoryViewModel viewModel, Document doc = null)
            {
                this._viewModel = viewModel;
                this._doc = doc;
            }

            /// <summary>
            /// In link mode every element passes here, because the pick hits the RevitLinkInstance
            /// and the real test happens in AllowReference. In host mode an element without a
            /// category is rejected.
            /// </summary>
            public bool AllowElement(Autodesk.Revit.DB.Element element)
            {
                if (this._doc.IsNotNull())
                    return true;
                if (element.Category.IsNotNull())
                {
                    // Category ids are compared by their long value against the BuiltInCategory
                    // enum value.
                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_StructuralFraming &&
                        this._viewModel.StructuralFramingChecked == true)
                        return true;

                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_StructuralFoundation &&
                        this._viewModel.StructuralFoundationChecked == true)
                        return true;

                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_Floors &&
                        this._viewModel.FloorChecked == true)
                        return true;

                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_StructuralColumns &&
                        this._viewModel.StructuralColumnChecked == true)
                        return true;

                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_Stairs &&
                        this._viewModel.StairChecked == true)
                        return true;

                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_Walls &&
                        this._viewModel.WallChecked == true)
                        return true;

                    if (element.Category.Id.Value == (long)BuiltInCategory.OST_GenericModel &&
                        this._viewModel.GenericModelChecked == true)
                        return true;

                    return false;
                }

                return false;
            }

            /// <summary>
            /// Used in link mode: it resolves the reference through the link instance to the linked
            /// element and applies the same category rules as AllowElement. With no document it
            /// returns false for every reference.
            /// </summary>
            public bool AllowReference(Reference refer, XYZ point)
            {
                if (this._doc.IsNotNull())
                {
                    // The reference's ElementId is read as a RevitLinkInstance, as it is for
                    // ObjectType.LinkedElement picks.
                    Autodesk.Revit.DB.Element e = (_doc.GetElement(refer) as RevitLinkInstance).GetLinkDocument()
                        .GetElement(refer.LinkedElementId);
                    if (e.Category.IsNotNull())
                    {
                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_StructuralFraming &&
                            _viewModel.StructuralFramingChecked == true)
                            return true;

                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_StructuralFoundation &&
                            this._viewModel.StructuralFoundationChecked == true)
                            return true;

                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_Floors &&
                            this._viewModel.FloorChecked == true)
                            return true;

                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_StructuralColumns &&
                            this._viewModel.StructuralColumnChecked == true)
                            return true;

                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_Stairs &&
                            this._viewModel.StairChecked == true)
                            return true;

                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_Walls &&
                            this._viewModel.WallChecked == true)
                            return true;

                        if (e.Category.Id.Value == (long)BuiltInCategory.OST_GenericModel &&
                            this._viewModel.GenericModelChecked == true)
                            return true;

                        return false;
                    }
                }

                return false;

            }

        }

        /// <summary>
        /// True when the user pressed cancel or closed the progress window, since IsLoaded turns
        /// false after closing. False when there is no window.
        /// </summary>
        private bool IsProgressCancelled()
        {
            return this.progressForm != null
                   && (this.progressForm.viewModel.IsCancelled || !this.progressForm.IsLoaded);
        }

        /// <summary>
        /// Runs the same computation without dialogs and reports through a string-keyed dictionary.
        /// It builds its own transaction and fills the command fields directly, so
        /// RunCreateFormwork sees no progress window. Elements outside the checked categories are
        /// not processed, and their ids come back under hostCollectorIds.
        /// </summary>
        public static Dictionary<string, object> RunHeadless(UIApplication app, FormworkViewModel vm, List<Autodesk.Revit.DB.Element> elements)
        {
            UIDocument ui = app.ActiveUIDocument;
            Document doc = ui.Document;
            // A plain Transaction that RunCreateFormwork starts and ends. CreateSharedParameters
            // uses separate transactions of its own.
            Transaction t = new Transaction(doc);
            FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
            // Failures raised while t commits or rolls back are passed to WarningSwallower.
            failOpt.SetFailuresPreprocessor(new WarningSwallower());
            // ClearAfterRollback tells Revit to drop pending failure messages when t is rolled
            // back.
            failOpt.SetClearAfterRollback(true);
            t.SetFailureHandlingOptions(failOpt);

            // The object initializer fills the base-command fields that the Revit entry point
            // would otherwise provide. A null progressForm disables progress display and
            // cancellation.
            var formwork = new Formwork { uiApp = app, uiDoc = ui, doc = doc, t = t, progressForm = null };
            var selectionFilter = new FormworkSelectionFilter(vm.CategoryChecked, null);
            // AllowElement with a null document, so only category and check boxes decide.
            var filtered = elements.Where(e => selectionFilter.AllowElement(e)).ToList();
            // The complement of filtered, reported back by id and not processed.
            var hostCollectors = elements.Where(e => !filtered.Contains(e)).ToList();

            // With no supported elements, failure is reported before the shared parameter file or
            // the model is touched.
            if (!filtered.Any())
                return new Dictionary<string, object>
                {
                    { "success", false },
                    { "error", LanguageModel.Instance.ToolForm.FormworkForm.NoFormworkableElements }
                };

            // Filled by RunCreateFormwork with one entry per finished element.
            FormworkRunSummary summary = new FormworkRunSummary();
            // linkDoc and the transform are null, so the elements are treated as belonging to the
            // active document, and parameters are written onto them.
            var result = formwork.RunCreateFormwork(vm, filtered, null, null, summary);
            // Any non-success result becomes success false with the message, or with the error
            // code text when the message is null.
            if (result.Result != TaldaTix.Models.RevitCommand.RevitBaseCommandResponseResult.SUCCESS)
                return new Dictionary<string, object>
                {
                    { "success", false },
                    { "error", result.Message ?? result.ErrorCode.ToString() }
                };

            // Sum of the per-element square-metre areas, rounded to 3 decimals; for example
            // 12.34567 + 0.5 gives 12.846.
            double totalFormworkArea = Math.Round(summary.Elements
                .Sum(elementArea => elementArea.FormworkAreaM2), 3);

            // The element list is capped at 200 entries while processedElementCount gives the full
            // count, so a caller can tell when rows were cut off.
            return new Dictionary<string, object>
            {
                { "success", true },
                { "processedElementCount", summary.Elements.Count },
                { "totalFormworkAreaM2", totalFormworkArea },
                { "elementAreas", summary.Elements.Take(200).ToList() },
                { "hostCollectorIds", hostCollectors.Select(a => a.Id.ToString()).ToList() },
                { "renderFormwork", vm.RenderFormworkChecked },
                {
                    "summary",
                    $"Created formwork for {summary.Elements.Count} Revit elements. The UI/CLI report below contains the exact elements and filtered areas (max 200 rows \u2014 call again for the rest)."
                }
            };
        }

        /// <summary>
        /// Pairs each neighbour with its solids, so RunCreateFormwork can book removed area by the
        /// neighbour's category. linkDoc and the transform are passed on for elements taken from a
        /// linked model.
        /// </summary>
        public List<SolidsByElementModel> GetAllSolidFromElements(List<Autodesk.Revit.DB.Element> elements, Document doc, Document docLink, Transform revitLinkTransform)
        {
            List<SolidsByElementModel> result = new List<SolidsByElementModel>();

            foreach (Autodesk.Revit.DB.Element e in elements)
            {
                SolidsByElementModel item = new SolidsByElementModel();
                item.Element = e;
                // Solids are read at fine detail, the same level used for the element's own faces.
                item.Solids = GeometryBaseUtils.GetSolid(doc, e, ViewDetailLevel.Fine, docLink, revitLinkTransform);

                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Returns the faces of the element's fine-detail solids, dropping faces whose orientation
        /// is unchecked for the element's category. Orientation comes from the rounded Z of the
        /// normal: 1 is top, -1 is bottom, 0 is side. Math.Round rounds half to even, so Z = 0.5
        /// counts as side and Z = 0.707, a 45 degree slope, counts as top. Categories without a
        /// rule below keep all their faces.
        /// </summary>
        public List<Face> GetAllFacesFromElement(
            Autodesk.Revit.DB.Element ele, Document doc, Document docLink, Transform revitLinkTransform, FormworkFaceViewModel formworkFace)
        {
            List<Face> facesResult = new List<Face>();

            Category eleCategory = ele.Category;

            // Without a category no face rule could apply, so an empty list is returned and the
            // element adds no area.
            if (eleCategory == null)
                return facesResult;

            // get all solids from element 
            List<Solid> solidsFromElement = GeometryBaseUtils.GetSolid(doc, ele,
                ViewDetailLevel.Fine, docLink, revitLinkTransform);

            // for each solid, get all the faces by category and view model
            foreach (Solid s in solidsFromElement)
            {
                // foreach solid, get all of faces 
                foreach (Face f in s.Faces)
                {
                    // check structural framing, skip faces which are not checked
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_StructuralFraming
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.FramingTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.FramingBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.FramingSideFaceChecked == false))
                        continue;

                    // check foundation
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_StructuralFoundation
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.FoundationTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.FoundationBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.FoundationSideFaceChecked == false))
                        continue;

                    // check column
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_StructuralColumns
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.ColumnTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.ColumnBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.ColumnSideFaceChecked == false))
                        continue;

                    // check floor
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_Floors
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.FloorTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.FloorBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.FloorSideFaceChecked == false))
                        continue;

                    // check stair
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_Stairs
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.StairTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.StairBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.StairSideFaceChecked == false))
                        continue;

                    // check walls
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_Walls
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.WallTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.WallBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.WallSideFaceChecked == false))
                        continue;

                    // check generic model
                    if (eleCategory.Id.Value == (long)BuiltInCategory.OST_GenericModel
                        && (Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 1 && formworkFace.GenericModelTopFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == -1 && formworkFace.GenericModelBottomFaceChecked == false
                            || Math.Round(GeometryBaseUtils.NormalOfFace(f).Z) == 0 && formworkFace.GenericModelSideFaceChecked == false))
                        continue;

                    // A face reaches this point only if no category rule above excluded it.
                    facesResult.Add(f);
                }
            }

            return facesResult;
        }

        /// <summary>
        /// Decides which touching elements may cut formwork. DirectShapes are refused first, so
        /// shapes drawn by earlier runs in the same categories are ignored. Then elements without a
        /// category, and anything outside the seven supported categories, are refused. Unlike the
        /// selection filter it ignores the check boxes, so neighbours in unchecked categories still
        /// cut faces.
        /// </summary>
        public bool CorrectElement(Autodesk.Revit.DB.Element ele)
        {
            bool check = false;

            Category eleCategory = ele.Category;
            if (ele is DirectShape)
                return check;

            if (eleCategory == null)
                return check;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_StructuralFraming)
                check = true;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_StructuralFoundation)
                check = true;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_StructuralColumns)
                check = true;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_Floors)
                check = true;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_Stairs)
                check = true;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_Walls)
                check = true;

            if (eleCategory.Id.Value == (long)BuiltInCategory.OST_GenericModel)
                check = true;

            return check;
        }

        /// <summary>
        /// Convert face to mesh geometry
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        private IList<GeometryObject> TriangulateToOneMeshGeometry(Face face)
        {
            // Rebuilds the face as Revit geometry. Face.Triangulate gives a Mesh, and each
            // triangle becomes a TessellatedFace in one open face set. The builder then targets a
            // Solid with Salvage fallback. Any Mesh in the result goes once through the Mesh
            // overload, which builds again and returns its result as it is, so the list may still
            // hold meshes; the caller handles those separately.
            IList<GeometryObject> triangles = new List<GeometryObject>();

            // create a builder
            TessellatedShapeBuilder builder = new TessellatedShapeBuilder();
            // false declares that the faces are not expected to enclose a volume, which a single
            // face never does.
            builder.OpenConnectedFaceSet(false);

            // create mesh
            Mesh mesh = face.Triangulate();

            // If reading or adding a triangle throws, the remaining triangles are dropped, and the
            // builder is still closed and built with those already added.
            try
            {
                // add each triangle of mesh
                XYZ[] xyzArr = new XYZ[3];
                for (int i = 0; i < mesh.NumTriangles; i++)
                {
                    MeshTriangle triangle = mesh.get_Triangle(i);

                    xyzArr[0] = triangle.get_Vertex(0);
                    xyzArr[1] = triangle.get_Vertex(1);
                    xyzArr[2] = triangle.get_Vertex(2);

                    // InvalidElementId gives the face no material of its own.
                    TessellatedFace tf = new TessellatedFace(xyzArr, ElementId.InvalidElementId);
                    builder.AddFace(tf);
                }
            }
            catch
            {
            }



            builder.CloseConnectedFaceSet();
            // Salvage keeps whatever can be built, rather than failing, when the Solid target
            // cannot be met.
            builder.Fallback = TessellatedShapeBuilderFallback.Salvage;
            builder.Target = TessellatedShapeBuilderTarget.Solid;
            builder.Build();

            foreach (GeometryObject geo in builder.GetBuildResult().GetGeometricalObjects())
            {
                if (geo is Mesh)
                {
                    Mesh m = geo as Mesh;
                    // Concat builds a new list, which replaces triangles each time a mesh is
                    // found.
                    triangles = triangles.Concat(TriangulateToOneMeshGeometry(m)).ToList();
                }
                else
                {
                    triangles.Add(geo);
                }

            }

            return triangles;
        }

        /// <summary>
        /// Same build as the Face overload, but starting from a ready Mesh. It does not recurse, so
        /// meshes in its result are returned as they are.
        /// </summary>
        private IList<GeometryObject> TriangulateToOneMeshGeometry(Mesh m)
        {

            // create a builder
            TessellatedShapeBuilder builder = new TessellatedShapeBuilder();
            builder.OpenConnectedFaceSet(false);

            try
            {
                // add each triangle of mesh
                XYZ[] xyzArr = new XYZ[3];
                for (int i = 0; i < m.NumTriangles; i++)
                {
                    MeshTriangle triangle = m.get_Triangle(i);

                    xyzArr[0] = triangle.get_Vertex(0);
                    xyzArr[1] = triangle.get_Vertex(1);
                    xyzArr[2] = triangle.get_Vertex(2);

                    TessellatedFace tf = new TessellatedFace(xyzArr, ElementId.InvalidElementId);
                    builder.AddFace(tf);
                }
            }
            catch (Exception)
            {
            }

            builder.CloseConnectedFaceSet();
            builder.Fallback = TessellatedShapeBuilderFallback.Salvage;
            builder.Target = TessellatedShapeBuilderTarget.Solid;
            builder.Build();

            return builder.GetBuildResult().GetGeometricalObjects();
        }

        /// <summary>
        /// Writes nine area values by parameter GUID, so the lookup works whatever name prefix the
        /// parameters carry. Values are set as doubles in Revit's internal area units, as
        /// accumulated from Solid.SurfaceArea and triangle areas. get_Parameter finds a parameter
        /// only when it is bound to the element's category, which CreateSharedParameters sets up.
        /// </summary>
        public void SetSharedParameterValue(Autodesk.Revit.DB.Element ele, FormworkIntersectResultModel model)
        {
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_FORMWORK).Set(model.FormworkArea);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_ORIGINAL).Set(model.OriginalArea);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_FRAME).Set(model.IntersectWithFraming);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_FOUNDATION).Set(model.IntersectWithFoundation);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_FLOOR).Set(model.IntersectWithFloor);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_COLUMN).Set(model.IntersectWithColumn);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_STAIR).Set(model.IntersectWithStair);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_WALL).Set(model.IntersectWithWall);
            ele.get_Parameter(FormworkSharedParameterGuid.TALDATIX_INTERSECT_GENERIC_MODEL).Set(model.IntersectWithGenericModel);
        }

        /// <summary>
        /// Ensures the nine area parameters exist in a shared parameter file and are bound as
        /// instance parameters under Identity Data for eight categories. First the current file is
        /// renamed to match the prefix. Then it is opened, or Formwork.txt is created in the user
        /// add-ins folder. Next the group named by the settings is found or created, missing
        /// definitions are added, and each definition whose prefixed name is not yet a project
        /// parameter is bound. Each branch commits its own transaction, so this must run while no
        /// other transaction is open on doc.
        /// </summary>
        public bool CreateSharedParameters(Document doc, UIApplication uiApp, FormworkSettingsViewModel settings)
        {
            bool result = true;

            // The prefix is put in front of every parameter name and is also used for the group
            // rename.
            string prefix = settings.ParameterPrefix;

            // shared parameter group name
            string sharedParamGroupName = settings.GetGroupName();

            // shared parameter group
            ForgeTypeId sharedParamGroup = GroupTypeId.IdentityData;

            // get project parameter from project
            List<ProjectParameterData> projectParameterData = RevitParameterBaseUtils.GetProjectParameterData(doc);

            // init category set
            Category cateColumn = doc.Settings.Categories[BuiltInCategory.OST_StructuralColumns];
            Category cateFraming = doc.Settings.Categories[BuiltInCategory.OST_StructuralFraming];
            Category cateFloor = doc.Settings.Categories[BuiltInCategory.OST_Floors];
            Category cateFoundation = doc.Settings.Categories[BuiltInCategory.OST_StructuralFoundation];
            Category cateWall = doc.Settings.Categories[BuiltInCategory.OST_Walls];
            Category cateGenericModel = doc.Settings.Categories[BuiltInCategory.OST_GenericModel];
            Category cateStair = doc.Settings.Categories[BuiltInCategory.OST_Stairs];
            Category cateSpecialityEquipment = doc.Settings.Categories[BuiltInCategory.OST_SpecialityEquipment];

            // One CategorySet covers all eight categories, including specialty equipment, so
            // shapes drawn in that category also get the parameters.
            CategorySet categorySet = uiApp.Application.Create.NewCategorySet();
            categorySet.Insert(cateFraming);
            categorySet.Insert(cateColumn);
            categorySet.Insert(cateFloor);
            categorySet.Insert(cateFoundation);
            categorySet.Insert(cateWall);
            categorySet.Insert(cateGenericModel);
            categorySet.Insert(cateStair);
            categorySet.Insert(cateSpecialityEquipment);

            // update parameter names in the current shared parameter file to the prefix
            var currentSharedParamFile = uiApp.Application.SharedParametersFilename;
            // The rename is applied to the file text before Revit opens the file, so the
            // definitions read below already carry the current prefix.
            if (!string.IsNullOrEmpty(currentSharedParamFile) && File.Exists(currentSharedParamFile))
                this.EnsureLocalSharedParametersNameMatches(currentSharedParamFile, prefix);

            // get shared parameter file
            DefinitionFile sharedParamFile = uiApp.Application.OpenSharedParameterFile();

            // When Revit returns no definition file, Formwork.txt in the current user's add-ins
            // folder is created and made the active file.
            if (sharedParamFile == null)
            {
                string globalParameterFilePath = Path.Combine(doc.Application.CurrentUserAddinsLocation, "Formwork.txt");
                RevitParameterBaseUtils.CreateSharedParameterFile(globalParameterFilePath);
                sharedParamFile = RevitParameterBaseUtils.SetAndOpenSharedParameterFile(doc.Application, globalParameterFilePath);
            }

            // An empty file gets the group created directly. The definitions then come from
            // CreateSharedParameter, which reuses any definition with the same GUID.
            if (sharedParamFile.Groups.Count() == 0)
            {
                // create shared parameter group
                DefinitionGroup dfGroup = sharedParamFile.Groups.Create(sharedParamGroupName);

                // create shared parameters
                ExternalDefinition extDefForFormwork = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormwork, FormworkSharedParameterGuid.TALDATIX_FORMWORK);
                ExternalDefinition extDefForOriginal = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginal, FormworkSharedParameterGuid.TALDATIX_ORIGINAL);
                ExternalDefinition extDefForFrame = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrame, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FRAME);
                ExternalDefinition extDefForFoundation = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundation, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FOUNDATION);
                ExternalDefinition extDefForFloor = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloor, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FLOOR);
                ExternalDefinition extDefForColumn = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumn, FormworkSharedParameterGuid.TALDATIX_INTERSECT_COLUMN);
                ExternalDefinition extDefForStair = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStair, FormworkSharedParameterGuid.TALDATIX_INTERSECT_STAIR);
                ExternalDefinition extDefForWall = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWall, FormworkSharedParameterGuid.TALDATIX_INTERSECT_WALL);
                ExternalDefinition extDefForGenericModel = this.CreateSharedParameter(sharedParamFile, dfGroup,
                    prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName,
                    LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModel, FormworkSharedParameterGuid.TALDATIX_INTERSECT_GENERIC_MODEL);

                // create binding
                using (Transaction t = new Transaction(doc))
                {
                    // Bindings are inserted only for names missing from the project parameter list
                    // read at the start. A name already present is left as it is, whatever
                    // definition it has.
                    t.Start(LanguageModel.Instance.ToolForm.FormworkForm.AddSharedParameter);

                    InstanceBinding instanceBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);

                    // inp project parameters
                    if (projectParameterData
                        .Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName) == false)
                        doc.ParameterBindings.Insert(extDefForFormwork, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForOriginal, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForFrame, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForFoundation, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForFloor, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForColumn, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForStair, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForWall, instanceBinding, sharedParamGroup);
                    if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName) ==
                        false)
                        doc.ParameterBindings.Insert(extDefForGenericModel, instanceBinding, sharedParamGroup);

                    t.Commit();
                }

                // This branch returns here; the other branches fall through to return result.
                return true;
            }
            else
            {
                // count counts the groups passed over before the matching one. Groups A and B with
                // no match give count 2, equal to the group count, so a new group is made. A match
                // at B stops the loop with count 1, and nothing more is created.
                int count = 0;

                // select shared parameter group
                foreach (DefinitionGroup g in sharedParamFile.Groups)
                {
                    // check group name
                    if (g.Name != sharedParamGroupName)
                    {
                        count = count + 1;
                        continue;
                    }

                    // create new shared parameters
                    ExternalDefinition extDefForFormwork = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormwork, FormworkSharedParameterGuid.TALDATIX_FORMWORK);
                    ExternalDefinition extDefForOriginal = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginal, FormworkSharedParameterGuid.TALDATIX_ORIGINAL);
                    ExternalDefinition extDefForFrame = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrame, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FRAME);
                    ExternalDefinition extDefForFoundation = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundation, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FOUNDATION);
                    ExternalDefinition extDefForFloor = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloor, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FLOOR);
                    ExternalDefinition extDefForColumn = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumn, FormworkSharedParameterGuid.TALDATIX_INTERSECT_COLUMN);
                    ExternalDefinition extDefForStair = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStair, FormworkSharedParameterGuid.TALDATIX_INTERSECT_STAIR);
                    ExternalDefinition extDefForWall = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWall, FormworkSharedParameterGuid.TALDATIX_INTERSECT_WALL);
                    ExternalDefinition extDefForGenericModel = this.CreateSharedParameter(sharedParamFile, g, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModel, FormworkSharedParameterGuid.TALDATIX_INTERSECT_GENERIC_MODEL);

                    // create binding
                    using (Transaction t = new Transaction(doc))
                    {
                        // A separate transaction for this branch. It commits before
                        // RunCreateFormwork starts its own.
                        t.Start(LanguageModel.Instance.ToolForm.FormworkForm.AddSharedParameter);

                        InstanceBinding instanceBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);

                        // inp project parameters
                        if (projectParameterData
                            .Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName) == false)
                            doc.ParameterBindings.Insert(extDefForFormwork, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForOriginal, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForFrame, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForFoundation, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForFloor, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForColumn, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForStair, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForWall, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForGenericModel, instanceBinding, sharedParamGroup);

                        t.Commit();
                    }

                    // Only the first group with the wanted name is used.
                    break;
                }

                if (count == sharedParamFile.Groups.Count())
                {
                    // Definitions with these GUIDs that already sit in another group are reused.
                    // The new group may then stay empty while the bindings use the existing
                    // definitions.
                    DefinitionGroup dfGroup = sharedParamFile.Groups.Create(sharedParamGroupName);
                    ExternalDefinition extDefForFormwork = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormwork, FormworkSharedParameterGuid.TALDATIX_FORMWORK);
                    ExternalDefinition extDefForOriginal = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginal, FormworkSharedParameterGuid.TALDATIX_ORIGINAL);
                    ExternalDefinition extDefForFrame = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrame, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FRAME);
                    ExternalDefinition extDefForFoundation = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundation, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FOUNDATION);
                    ExternalDefinition extDefForFloor = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloor, FormworkSharedParameterGuid.TALDATIX_INTERSECT_FLOOR);
                    ExternalDefinition extDefForColumn = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumn, FormworkSharedParameterGuid.TALDATIX_INTERSECT_COLUMN);
                    ExternalDefinition extDefForStair = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStair, FormworkSharedParameterGuid.TALDATIX_INTERSECT_STAIR);
                    ExternalDefinition extDefForWall = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWall, FormworkSharedParameterGuid.TALDATIX_INTERSECT_WALL);
                    ExternalDefinition extDefForGenericModel = this.CreateSharedParameter(sharedParamFile, dfGroup, prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName, LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModel, FormworkSharedParameterGuid.TALDATIX_INTERSECT_GENERIC_MODEL);

                    // create binding
                    using (Transaction t = new Transaction(doc))
                    {
                        t.Start(LanguageModel.Instance.ToolForm.FormworkForm.AddSharedParameter);

                        InstanceBinding instanceBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);

                        // inp project parameters
                        if (projectParameterData
                            .Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName) == false)
                            doc.ParameterBindings.Insert(extDefForFormwork, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForOriginal, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForFrame, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForFoundation, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForFloor, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForColumn, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForStair, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForWall, instanceBinding, sharedParamGroup);
                        if (projectParameterData.Any(a => a.Name == prefix + LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName) ==
                            false)
                            doc.ParameterBindings.Insert(extDefForGenericModel, instanceBinding, sharedParamGroup);

                        t.Commit();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rename the formwork parameters and the group in the shared parameter file
        /// so that they carry the given prefix.
        /// </summary>
        private void EnsureLocalSharedParametersNameMatches(string sharedParamFilePath, string prefix)
        {
            if (!File.Exists(sharedParamFilePath))
                return;

            // The file is edited as text. Tab-separated PARAM lines hold the GUID in field 1 and
            // the name in field 2; GROUP lines hold the group name in field 2.
            string originalText = File.ReadAllText(sharedParamFilePath);

            // Maps GUID text to the unprefixed name. Guid.ToString() gives lower-case hyphenated
            // text and the lookup is case-sensitive, so a PARAM line matches only when its GUID is
            // written that way.
            var expectedParamNames = new Dictionary<string, string>
            {
                { FormworkSharedParameterGuid.TALDATIX_FORMWORK.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamFormworkName },
                { FormworkSharedParameterGuid.TALDATIX_ORIGINAL.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamOriginalName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_FRAME.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFrameName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_FOUNDATION.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFoundationName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_FLOOR.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectFloorName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_COLUMN.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectColumnName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_STAIR.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectStairName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_WALL.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectWallName },
                { FormworkSharedParameterGuid.TALDATIX_INTERSECT_GENERIC_MODEL.ToString(), LanguageModel.Instance.ToolForm.FormworkForm.SharedParamIntersectGenericModelName },
            };

            // Splits on any line ending. If anything changes, the whole file is rewritten with
            // CRLF endings.
            var lines = originalText.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            bool changed = false;

            for (int i = 0; i < lines.Length; i++)
            {
                // Only lines starting with PARAM or GROUP followed by a tab are examined; all
                // other lines pass through unchanged.
                if (lines[i].StartsWith("PARAM\t"))
                {
                    var fields = lines[i].Split('\t');
                    // Lines with fewer than three fields are left alone.
                    if (fields.Length >= 3)
                    {
                        string guid = fields[1];
                        string existing = fields[2];
                        if (expectedParamNames.ContainsKey(guid))
                        {
                            // For example, prefix A_ and base name Area give A_Area. The field is
                            // rewritten only if it differs.
                            string expected = prefix + expectedParamNames[guid];
                            if (existing != expected)
                            {
                                fields[2] = expected;
                                lines[i] = string.Join("\t", fields);
                                changed = true;
                            }
                        }
                    }
                }
                else if (lines[i].StartsWith("GROUP\t"))
                {
                    var fields = lines[i].Split('\t');
                    if (fields.Length >= 3)
                    {
                        string oldGroupName = fields[2];
                        // Any group whose name ends in _Group is renamed to prefix + _Group; for
                        // example Old_Group becomes A_Group for prefix A. Other groups stay as
                        // they are.
                        if (oldGroupName.EndsWith("_Group"))
                        {
                            string newGroupName = prefix + "_Group";
                            if (oldGroupName != newGroupName)
                            {
                                fields[2] = newGroupName;
                                lines[i] = string.Join("\t", fields);
                                changed = true;
                            }
                        }
                    }
                }
            }

            // The file is written only when at least one line changed.
            if (changed)
                File.WriteAllText(sharedParamFilePath, string.Join("\r\n", lines));
        }

        /// <summary>
        /// Searches every group of the file for an ExternalDefinition with the given GUID. It
        /// returns null when none exists, including when the file has no groups.
        /// </summary>
        private ExternalDefinition CreateSharedParameter(DefinitionFile sharedParamFile, System.Guid guid)
        {
            foreach (DefinitionGroup g in sharedParamFile.Groups)
            {
                foreach (Definition d in g.Definitions)
                {
                    if (d is ExternalDefinition def)
                    {
                        if (def.GUID == guid)
                            return def;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// First reuses a definition with this GUID from any group, so a parameter already in the
        /// file is not created twice. Otherwise it creates one in g as an Area parameter with the
        /// given name, description and GUID.
        /// </summary>
        private ExternalDefinition CreateSharedParameter(DefinitionFile sharedParamFile, DefinitionGroup g, string name, string des, System.Guid guid)
        {
            ExternalDefinition def = CreateSharedParameter(sharedParamFile, guid);

            if (def.IsNotNull())
                return def;

            ExternalDefinitionCreationOptions option = new ExternalDefinitionCreationOptions(name, SpecTypeId.Area);
            // UserModifiable false keeps the values read-only in Revit's UI, while the API can
            // still set them.
            option.UserModifiable = false;
            option.Description = des;
            option.GUID = guid;

            return g.Definitions.Create(option) as ExternalDefinition;
        }

        /// <summary>
        /// Creates the definition in g directly, without searching the file for the GUID.
        /// </summary>
        private ExternalDefinition CreateSharedParameter(DefinitionGroup g, string name, string des, System.Guid guid)
        {
            ExternalDefinitionCreationOptions option = new ExternalDefinitionCreationOptions(name, SpecTypeId.Area);
            option.UserModifiable = false;
            option.Description = des;
            option.GUID = guid;

            return g.Definitions.Create(option) as ExternalDefinition;
        }

        /// <summary>
        /// Looks up the material by exact, case-sensitive name among all materials. An existing
        /// material gets its colour reset from the settings; otherwise a new material is created
        /// with that colour. This needs an open transaction, which is why RunCreateFormwork calls
        /// it after t.Start.
        /// </summary>
        private ElementId CreateFormworkMaterial(Document doc, FormworkSettingsViewModel settings)
        {
            string materialName = settings.GetMaterialName();
            // Colour components are taken from the settings as given.
            Color color = new Color(settings.MaterialColorR, settings.MaterialColorG, settings.MaterialColorB);

            // find formwork material
            ElementId eleId = null;
            // The first material with a matching name is used.
            foreach (Autodesk.Revit.DB.Element e in new FilteredElementCollector(doc).OfClass(typeof(Material)))
            {
                if (e.Name == materialName)
                {
                    eleId = e.Id;
                    var material = doc.GetElement(eleId) as Material;
                    material.Color = color;

                    return eleId;
                }
            }

            // create formwork material
            eleId = Material.Create(doc, materialName);
            (doc.GetElement(eleId) as Material).Color = color;

            return eleId;
        }

        /// <summary>
        /// Finds the DirectShapeType registered under definitionTypeName in the DirectShapeLibrary,
        /// or creates one named typeName in category ctg and registers it. FindDefinitionType
        /// returns an invalid id, value -1, when nothing is registered.
        /// </summary>
        private DirectShapeType CreateDirectShapeType(Document doc, string typeName, string definitionTypeName, BuiltInCategory ctg)
        {
            // get the DirectShapeLibrary which holds the definition types
            DirectShapeLibrary directShapeLibrary = DirectShapeLibrary.GetDirectShapeLibrary(doc);

            // get the DirectShape category
            ElementId catId = new ElementId(ctg);

            // Check to see if the DefinitionType is already there, retrieve if found
            ElementId dtId = directShapeLibrary.FindDefinitionType(definitionTypeName);

            // Create a new DirectShape type if not found
            if (dtId.Value == -1)
            {
                DirectShapeType eleType = DirectShapeType.Create(doc, typeName, catId);

                // Add the new DirectShapeType to the DirectShapeLibrary
                directShapeLibrary.AddDefinitionType(definitionTypeName, eleType.Id);

                return eleType;
            }
            else
            {
                // The id may still be registered after its element is gone. A fresh type is then
                // created and registered again under the same name.
                Autodesk.Revit.DB.Element eleDType = doc.GetElement(dtId);

                if (eleDType.IsNotNull() == false)
                {
                    DirectShapeType eleType = DirectShapeType.Create(doc, typeName, catId);
                    directShapeLibrary.AddDefinitionType(definitionTypeName, eleType.Id);

                    return eleType;
                }

                return eleDType as DirectShapeType;
            }


        }

        /// <summary>
        /// Creates an empty DirectShape with the identity transform, so the geometry later passed
        /// to SetShape sits at its own coordinates. With isSpecialityEquipment, every element gets
        /// a specialty equipment shape. Otherwise the shape's category and type follow the
        /// element's category, and null comes back for any category not listed here.
        /// </summary>
        private DirectShape CreateDirectShape(Document doc, Autodesk.Revit.DB.Element eleSelected, DirectShapeTypesModel model, bool isSpecialityEquipment = false)
        {
            DirectShape eleDS = null;
            Transform trans = Transform.Identity;

            if (isSpecialityEquipment)
            {
                ElementId catIdSpecialityEquipment = new ElementId(BuiltInCategory.OST_SpecialityEquipment);

                // The element's own category is ignored in this mode.
                return DirectShape.CreateElementInstance(doc, model.DirectShapeTypeSpecialityEquipment.Id, catIdSpecialityEquipment, DirectShapeDefinitionId.SPECIALITY_EQUIPMENT, trans);
            }

            // get category
            Category cate = eleSelected.Category;

            // base on category, create direct shape
            if (cate.Id.Value == (long)BuiltInCategory.OST_StructuralFraming)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_StructuralFraming);

                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeFraming.Id, catId, DirectShapeDefinitionId.FRAMING, trans);
            }

            if (cate.Id.Value == (long)BuiltInCategory.OST_StructuralFoundation)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_StructuralFoundation);

                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeFoundation.Id, catId,
                    DirectShapeDefinitionId.FOUNDATION, trans);
            }

            if (cate.Id.Value == (long)BuiltInCategory.OST_Floors)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_Floors);
                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeFloor.Id, catId, DirectShapeDefinitionId.FLOOR, trans);
            }

            if (cate.Id.Value == (long)BuiltInCategory.OST_StructuralColumns)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_StructuralColumns);

                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeColumn.Id, catId, DirectShapeDefinitionId.COLUMN, trans);
            }

            if (cate.Id.Value == (long)BuiltInCategory.OST_Stairs)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_Stairs);

                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeStair.Id, catId, DirectShapeDefinitionId.STAIR, trans);
            }

            if (cate.Id.Value == (long)BuiltInCategory.OST_Walls)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_Walls);

                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeWall.Id, catId, DirectShapeDefinitionId.WALL, trans);
            }

            if (cate.Id.Value == (long)BuiltInCategory.OST_GenericModel)
            {
                ElementId catId = new ElementId(BuiltInCategory.OST_GenericModel);

                eleDS = DirectShape.CreateElementInstance(doc, model.DirectShapeTypeGenericModel.Id, catId, DirectShapeDefinitionId.GENERIC_MODEL, trans);
            }

            return eleDS;
        }

        /// <summary>
        /// Sums the areas of the mesh's triangles, in the mesh's internal units. An empty mesh
        /// gives 0.
        /// </summary>
        private double get_AreaFromMesh(Mesh m)
        {
            double area = 0d;

            for (int i = 0; i < m.NumTriangles; i++)
            {
                var triangle = m.get_Triangle(i);
                // AreaFrom3Points takes the triangle's three vertices.
                area = area + GeometryBaseUtils.AreaFrom3Points(triangle.get_Vertex(0), triangle.get_Vertex(1), triangle.get_Vertex(2));
            }

            return area;
        }
    }
}
