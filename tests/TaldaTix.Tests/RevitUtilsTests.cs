/*
 * Exercises the RevitUtils helpers and the WarningSwallower: extensible-storage schemas on project
 * information, colour overrides in the active view, category-filtered selection, failure
 * preprocessing, solids from nested and linked geometry, plane projection, bounding-box contact
 * and model-line creation. NewProject makes a floor-plan view the active view, and the colour
 * overrides are read back from that view. NewElement gives each element a category and an
 * axis-aligned box, which the contact test relies on. Each test builds its own document, so no
 * element state passes between tests.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.WarningSwallower;
using Xunit;

namespace TaldaTix.Tests
{
    public class RevitUtilsTests
    {
        /// <summary>
        /// The view is returned through an out parameter so that a test can read overrides from the
        /// same view the helpers write to.
        /// </summary>
        private static Document NewProject(out View view)
        {
            Document doc = new Document();
            view = new View(doc, ViewType.FloorPlan);
            doc.ActiveView = view;
            return doc;
        }

        private static Element NewElement(Document doc, BuiltInCategory category, XYZ min = null, XYZ max = null)
        {
            // Missing corners default to a 1 by 1 by 1 box from the origin.
            return new Element(doc)
            {
                Category = doc.GetCategory(category),
                BoundingBox = new BoundingBoxXYZ { Min = min ?? XYZ.Zero, Max = max ?? new XYZ(1, 1, 1) }
            };
        }

        [Fact]
        public void SchemaDataStoredOnTheProjectIsReadBackAsTheCommandsReadIt()
        {
            Document doc = NewProject(out _);
            // A GUID suffix gives a name no other test has used, so SchemaExist is false before
            // creation.
            string schemaName = "BS_Project_Schema_" + Guid.NewGuid().ToString("N");
            Assert.False(SchemaBaseUtils.SchemaExist(schemaName));

            using (Transaction t = new Transaction(doc, "Create Project ID!"))
            {
                t.Start();
                // Creating the schema, attaching the entity and the commit all happen inside one
                // transaction; the schema is looked up again by name before the entity is written.
                SchemaBaseUtils.CreateSchema(schemaName, "BS_Data", new List<string> { "ModelID" });
                Schema created = SchemaBaseUtils.GetSchema(schemaName);
                SchemaBaseUtils.AddSchemaEntityToProject(created, doc, new Dictionary<string, string> { ["ModelID"] = "abc123XYZ456def" });
                t.Commit();
            }

            Assert.True(SchemaBaseUtils.SchemaExist(schemaName));
            Schema schema = SchemaBaseUtils.GetSchema(schemaName);
            // The entity is read from the ProjectInformation element, and its field is resolved
            // through the entity's own schema.
            Entity entity = ((Element)doc.ProjectInformation).GetEntity(schema);
            Assert.Equal("abc123XYZ456def", entity.Get<string>(entity.Schema.GetField("ModelID")));
        }

        [Fact]
        public void ColourOverridesAreSolidFillsOnTheActiveViewAndClearAgain()
        {
            Document doc = NewProject(out View view);
            // A non-solid pattern is created before the solid one, so matching solid.Id below
            // shows the helper picked the solid pattern rather than the first pattern in the
            // document.
            new FillPatternElement(doc, new FillPattern("Diagonal", false));
            FillPatternElement solid = new FillPatternElement(doc, new FillPattern("<Solid fill>", true));
            Element a = NewElement(doc, BuiltInCategory.OST_Walls), b = NewElement(doc, BuiltInCategory.OST_Walls);
            ElementId walls = a.Category.Id;

            using (Transaction t = new Transaction(doc, "Color"))
            {
                t.Start();
                // Both elements get the colour 236, 235, 222, and the category call sets 10, 20,
                // 30 for walls in the same view.
                ElementColorBaseUtils.OverideColor(doc, new List<Element> { a, b }, 0, 236, 235, 222);
                ElementColorBaseUtils.OverideCategoryColor(doc, walls, 0, 10, 20, 30);
                t.Commit();
            }

            OverrideGraphicSettings o = view.GetElementOverrides(b.Id);
            Assert.Equal((236, 235, 222), (o.SurfaceForegroundPatternColor.Red, o.SurfaceForegroundPatternColor.Green, o.SurfaceForegroundPatternColor.Blue));
            Assert.Equal(solid.Id, o.SurfaceForegroundPatternId);
            Assert.Equal(solid.Id, o.CutForegroundPatternId);
            // Only the blue channel of the category's cut colour is checked; 30 is the last of the
            // three values passed.
            Assert.Equal(30, view.GetCategoryOverrides(walls).CutForegroundPatternColor.Blue);

            using (Transaction t = new Transaction(doc, "Clear"))
            {
                t.Start();
                // After this transparency-only call, a has transparency 50 and no surface colour,
                // so it replaces the earlier colour rather than adding to it.
                ElementColorBaseUtils.OverideColor(doc, a, transparency: 50);
                ElementColorBaseUtils.ClearOverideColor(doc, b);
                // Element and category overrides are separate settings of the view, so each is
                // cleared by its own call.
                ElementColorBaseUtils.ClearOverideCategoryColor(doc, walls);
                t.Commit();
            }

            Assert.Equal(50, view.GetElementOverrides(a.Id).Transparency);
            Assert.Null(view.GetElementOverrides(a.Id).SurfaceForegroundPatternColor);
            Assert.Null(view.GetElementOverrides(b.Id).SurfaceForegroundPatternColor);
            Assert.Null(view.GetCategoryOverrides(walls).CutForegroundPatternColor);
        }

        [Fact]
        public void SelectionKeepsTheCategoryAndCountsWhatTheCommandRejects()
        {
            Document doc = NewProject(out _);
            UIDocument uiDoc = new UIDocument(doc);
            Element c1 = NewElement(doc, BuiltInCategory.OST_StructuralColumns);
            Element c2 = NewElement(doc, BuiltInCategory.OST_StructuralColumns);
            Element c3 = NewElement(doc, BuiltInCategory.OST_StructuralColumns);
            Element wall = NewElement(doc, BuiltInCategory.OST_Walls);
            uiDoc.Selection.SetElementIds(new List<ElementId> { c1.Id, wall.Id, c2.Id });
            // The filter admits structural columns only, so the wall in the selection is dropped.
            ISelectionFilter columns = ElementSelectionHelper.CategoryFilter(BuiltInCategory.OST_StructuralColumns);

            // Of the three selected ids, c1 and c2 pass the filter.
            Assert.Equal(2, ElementSelectionHelper.GetSelected(uiDoc, columns).Count);

            // The predicate rejects c2, which counts as one skipped element; the wall, already
            // removed by the filter, is not counted.
            ElementSelectionResult selected = ElementSelectionHelper.Collect(uiDoc, columns, ElementSelectionMode.Selected, e => e.Id != c2.Id, "pick", "rectangle");
            Assert.False(selected.Cancelled);
            Assert.Equal(new[] { c1.Id }, selected.Elements.Select(e => e.Id));
            Assert.Equal(1, selected.SkippedCount);

            // ActiveView mode ignores the selection and returns every column in the view,
            // including the unselected c3; ids are sorted because their order is not asserted.
            ElementSelectionResult inView = ElementSelectionHelper.Collect(uiDoc, columns, ElementSelectionMode.ActiveView, null, "pick", "rectangle");
            Assert.Equal(new[] { c1.Id, c2.Id, c3.Id }, inView.Elements.Select(e => e.Id).OrderBy(id => id));

            uiDoc.Selection.SetElementIds(new List<ElementId> { wall.Id });
            // Pick mode with only a wall selected yields a result marked Cancelled.
            Assert.True(ElementSelectionHelper.Collect(uiDoc, columns, ElementSelectionMode.Pick, null, "pick", "rectangle").Cancelled);

            // The last mode is stored per key string; a key that was never set falls back to Pick.
            ElementSelectionHelper.SetLastMode("column-rebar", ElementSelectionMode.Rectangle);
            Assert.Equal(ElementSelectionMode.Rectangle, ElementSelectionHelper.GetLastMode("column-rebar"));
            Assert.Equal(ElementSelectionMode.Pick, ElementSelectionHelper.GetLastMode("never-used"));
        }

        [Fact]
        public void WarningSwallowerDeletesWarningsAndLeavesErrors()
        {
            FailureMessageAccessor warning = new FailureMessageAccessor(FailureSeverity.Warning);
            FailureMessageAccessor error = new FailureMessageAccessor(FailureSeverity.Error);
            FailuresAccessor failures = new FailuresAccessor(new[] { warning, error, new FailureMessageAccessor(FailureSeverity.Warning) });

            // Both warnings are removed and processing continues, leaving only the error.
            Assert.Equal(FailureProcessingResult.Continue, new WarningSwallower().PreprocessFailures(failures));
            Assert.Equal(new[] { error }, failures.GetFailureMessages());
        }

        [Fact]
        public void SolidsComeFromFamilyGeometryAndLinkedElementsMoveIntoTheHost()
        {
            Document host = NewProject(out _), link = new Document("Link");
            Face top = new PlanarFace(new XYZ(0, 0, 3), XYZ.BasisX, XYZ.BasisY, new BoundingBoxUV(0, 0, 2, 2));
            Element column = NewElement(link, BuiltInCategory.OST_StructuralColumns);
            // An empty solid with no faces and zero volume sits at the top level; the solid with
            // volume is nested in a GeometryInstance moved 10 along X.
            column.GeometryObjects.Add(new Solid(new Face[0], 0));
            column.GeometryObjects.Add(new GeometryInstance(new GeometryObject[] { new Solid(new[] { top }, 12) }, Transform.CreateTranslation(new XYZ(10, 0, 0))));

            List<Solid> own = GeometryBaseUtils.GetSolid(link, column);
            // Only the solid with volume comes back, with its instance transform applied: the top
            // face origin (0,0,3) becomes (10,0,3).
            Assert.Equal(12, Assert.Single(own).Volume);
            Assert.True(((PlanarFace)own[0].Faces.get_Item(0)).Origin.IsAlmostEqualTo(new XYZ(10, 0, 3)));

            // A half turn about X maps (x, y, z) to (x, −y, −z).
            Transform linkTransform = Transform.CreateRotation(XYZ.BasisX, Math.PI);
            // Given the link document and its transform, the solid moves into host coordinates:
            // (10,0,3) becomes (10,0,−3), and the face normal, X cross Y = +Z, becomes −Z.
            Solid moved = Assert.Single(GeometryBaseUtils.GetSolid(host, column, ViewDetailLevel.Fine, link, linkTransform));
            Face face = moved.Faces.get_Item(0);
            Assert.True(GeometryBaseUtils.NormalOfFace(face).IsAlmostEqualTo(-XYZ.BasisZ));
            Assert.True(((PlanarFace)face).Origin.IsAlmostEqualTo(new XYZ(10, 0, -3)));
        }

        [Fact]
        public void PointsProjectOntoAPlaneBySignedDistance()
        {
            Plane plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 2));
            XYZ below = new XYZ(3, 4, -1);

            // The plane is z = 2 with normal +Z; the point at z = −1 lies 3 below it, so the
            // distance is −3, negative on the side opposite the normal.
            Assert.Equal(-3, GeometryBaseUtils.SignedDistanceTo(plane, below), 9);
            Assert.True(GeometryBaseUtils.ProjectOnto(plane, below).IsAlmostEqualTo(new XYZ(3, 4, 2)));
            // The vector runs from the point to its projection: (3,4,2) − (3,4,−1) = (0,0,3).
            Assert.True(GeometryBaseUtils.GetVectorFrom2Points(below, GeometryBaseUtils.ProjectOnto(plane, below)).IsAlmostEqualTo(new XYZ(0, 0, 3)));
        }

        [Fact]
        public void ContactFindsElementsWhoseBoxesMeetTheElementsBox()
        {
            Document doc = NewProject(out _);
            Element beam = NewElement(doc, BuiltInCategory.OST_StructuralFraming, XYZ.Zero, new XYZ(10, 1, 1));
            // The column's box starts at x = 10, where the beam's ends, so boxes that only share a
            // face count as meeting; apart starts at x = 12, leaving a gap of 2.
            Element touching = NewElement(doc, BuiltInCategory.OST_StructuralColumns, new XYZ(10, 0, 0), new XYZ(11, 1, 3));
            Element apart = NewElement(doc, BuiltInCategory.OST_StructuralColumns, new XYZ(12, 0, 0), new XYZ(13, 1, 3));

            // Given explicit candidate ids, only those are tested, and only touching passes.
            Assert.Equal(new[] { touching.Id }, GetElementBaseUtils.GetElementContact(beam, new List<ElementId> { touching.Id, apart.Id }, doc).Select(e => e.Id));
            // Given the document and no link document, the beam itself is returned along with
            // touching; ids are sorted because their order is not asserted.
            Assert.Equal(new[] { beam.Id, touching.Id }, GetElementBaseUtils.GetElementContact(beam, doc, (Document)null).Select(e => e.Id).OrderBy(id => id));
        }

        [Fact]
        public void ModelLinesLieOnASketchPlaneThroughTheCurve()
        {
            Document doc = NewProject(out _);
            using Transaction t = new Transaction(doc, "Lines");
            t.Start();

            // A vertical line cannot lie on a horizontal sketch plane; it is still created as a
            // model line.
            ModelCurve vertical = ModelLineBaseUtils.CreateModelLine(Line.CreateBound(new XYZ(1, 2, 0), new XYZ(1, 2, 5)), doc);
            ModelCurve sloped = ModelLineBaseUtils.CreateModelLine(Line.CreateBound(XYZ.Zero, new XYZ(3, 4, 5)), doc);
            ModelCurve arc = ModelLineBaseUtils.CreateModelLine(Arc.Create(new XYZ(1, 0, 2), new XYZ(-1, 0, 2), new XYZ(0, 1, 2)), doc);
            t.Commit();

            Assert.IsType<ModelLine>(vertical);
            Assert.IsType<ModelArc>(arc);
            // The sketch plane's normal is perpendicular to the sloped line's direction (3,4,5),
            // so the line lies in that plane.
            Assert.Equal(0, sloped.SketchPlane.GetPlane().Normal.DotProduct(new XYZ(3, 4, 5)), 9);
            // All three curves are counted in the document's Lines category.
            Assert.Equal(3, new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Lines).GetElementCount());
        }
    }
}
