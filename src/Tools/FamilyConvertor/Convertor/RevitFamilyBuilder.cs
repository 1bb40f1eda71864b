/*
 * Converts parsed triangle meshes into a Revit family file. BuildFamily opens a family document
 * from a template. Inside one transaction it runs each mesh group through a
 * TessellatedShapeBuilder and adds each resulting solid with positive volume as a free-form
 * element. GetVertex scales indexed vertices to feet, and GetOrCreateMaterial maps each group's
 * color to a material in that document. The family is saved only if at least one solid was made,
 * and the document is closed either way.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using TaldaTix.Tools.FamilyConvertor.Parsers;

namespace TaldaTix.Tools.FamilyConvertor.Convertor;

public static class RevitFamilyBuilder
{
    /// <summary>
    /// Feet per meter, because Revit's internal length unit is the foot.
    /// </summary>
    private const double MetersToFeet = 3.280839895013123;

    public static string BuildFamily(Document hostDoc, ParsedMeshData meshData, string familyTemplatePath, string outputRfaPath)
    {
        if (hostDoc == null) throw new ArgumentNullException(nameof(hostDoc));
        if (meshData == null) throw new ArgumentNullException(nameof(meshData));
        if (string.IsNullOrWhiteSpace(familyTemplatePath)) throw new ArgumentException(k.zv.nfk(), nameof(familyTemplatePath));
        if (string.IsNullOrWhiteSpace(outputRfaPath)) throw new ArgumentException(k.zv.nfm(), nameof(outputRfaPath));
        if (meshData.MeshGroups.Count == 0) throw new InvalidOperationException("Parsed mesh data contains no geometry.");

        // This is the combined factor from source units to feet. With the glTF parser's scale of
        // 1.0, a coordinate of 2.0 becomes about 6.56 feet.
        double modelUnitScale = meshData.UnitScaleToMeters * MetersToFeet;

        Document familyDoc = null;
        try
        {
            familyDoc = hostDoc.Application.NewFamilyDocument(familyTemplatePath);

            int createdSolids = 0;

            using (Transaction trans = new Transaction(familyDoc, "Build Converted Family Geometry"))
            {
                trans.Start();

                foreach (var group in meshData.MeshGroups)
                {
                    // Fewer than 9 floats means fewer than three vertices, and fewer than 3
                    // indices cannot form a single triangle, so these groups are skipped.
                    if (group.Vertices.Count < 9 || group.Indices.Count < 3) continue;

                    ElementId materialId = GetOrCreateMaterial(familyDoc, group.Material);

                    TessellatedShapeBuilder builder = new TessellatedShapeBuilder();
                    builder.OpenConnectedFaceSet(false);

                    // Integer division ignores trailing indices that do not make a whole triangle,
                    // so 7 indices give 2 triangles.
                    int triangleCount = group.Indices.Count / 3;
                    for (int i = 0; i < triangleCount; i++)
                    {
                        int idx1 = group.Indices[i * 3];
                        int idx2 = group.Indices[i * 3 + 1];
                        int idx3 = group.Indices[i * 3 + 2];

                        XYZ p1 = GetVertex(group.Vertices, idx1, modelUnitScale);
                        XYZ p2 = GetVertex(group.Vertices, idx2, modelUnitScale);
                        XYZ p3 = GetVertex(group.Vertices, idx3, modelUnitScale);

                        // Skip degenerate triangles
                        if (p1.DistanceTo(p2) < 1e-9 || p2.DistanceTo(p3) < 1e-9 || p1.DistanceTo(p3) < 1e-9) continue;

                        // If the builder rejects a face, that face is dropped and the remaining
                        // triangles are still added.
                        try
                        {
                            TessellatedFace face = new TessellatedFace(new XYZ[] { p1, p2, p3 }, materialId);
                            builder.AddFace(face);
                        }
                        catch { }
                    }

                    builder.CloseConnectedFaceSet();
                    // The Salvage fallback lets the builder return whatever geometry it could make
                    // instead of a strict solid. That is why the results below are filtered for
                    // Solid objects with positive volume.
                    builder.Fallback = TessellatedShapeBuilderFallback.Salvage;
                    builder.Target = TessellatedShapeBuilderTarget.Solid;
                    builder.Build();

                    var results = builder.GetBuildResult().GetGeometricalObjects();
                    if (results != null && results.Count > 0)
                    {
                        foreach (GeometryObject obj in results)
                        {
                            if (obj is Solid solid && solid.Volume > 0)
                            {
                                // Each solid becomes its own free-form element, and createdSolids
                                // counts them for the check made after commit.
                                FreeFormElement.Create(familyDoc, solid);
                                createdSolids++;
                            }
                        }
                    }
                }

                trans.Commit();
            }

            if (createdSolids == 0)
                throw new InvalidOperationException("No valid volume solids could be synthesized from the provided mesh groups.");

            SaveAsOptions saveOptions = new SaveAsOptions { OverwriteExistingFile = true };
            familyDoc.SaveAs(outputRfaPath, saveOptions);

            return outputRfaPath;
        }
        finally
        {
            // This runs on success and on failure. Close(false) discards unsaved changes, which
            // after SaveAs leaves the written file unchanged.
            if (familyDoc != null) familyDoc.Close(false);
        }
    }

    /// <summary>
    /// Vertex index i reads floats 3i, 3i+1 and 3i+2, so index 2 reads positions 6, 7 and 8, each
    /// multiplied by scale.
    /// </summary>
    private static XYZ GetVertex(List<float> vertices, int index, double scale)
    {
        int baseIdx = index * 3;
        double x = vertices[baseIdx] * scale;
        double y = vertices[baseIdx + 1] * scale;
        double z = vertices[baseIdx + 2] * scale;
        return new XYZ(x, y, z);
    }

    /// <summary>
    /// Returns the first material whose red, green and blue match the parsed color, whatever its
    /// name or transparency. Otherwise it creates a new material. Any exception during creation
    /// yields InvalidElementId.
    /// </summary>
    private static ElementId GetOrCreateMaterial(Document doc, ParsedMaterial parsedMat)
    {
        // Reuse an existing material with the same color
        var existingMaterials = new FilteredElementCollector(doc).OfClass(typeof(Material)).Cast<Material>();
        foreach (Material m in existingMaterials)
        {
            if (m.Color.Red == parsedMat.R && m.Color.Green == parsedMat.G && m.Color.Blue == parsedMat.B)
            {
                return m.Id;
            }
        }

        // Generate a unique material name
        try
        {
            string baseName = $"{k.zv.nfr()}{parsedMat.Name}_{parsedMat.R}_{parsedMat.G}_{parsedMat.B}";
            int counter = 0;
            string uniqueName = baseName;

            // Appends _1, _2 and so on until no material in the document has that name.
            while (new FilteredElementCollector(doc).OfClass(typeof(Material)).Any(e => e.Name == uniqueName))
            {
                counter++;
                uniqueName = $"{baseName}_{counter}";
            }

            ElementId newId = Material.Create(doc, uniqueName);
            if (doc.GetElement(newId) is Material material)
            {
                material.Color = new Color(parsedMat.R, parsedMat.G, parsedMat.B);
                // Alpha 255 gives 0 percent transparency and alpha 0 gives 100. Alpha 128 gives
                // 127/255*100 = 49.8, which truncates to 49.
                material.Transparency = (int)((255 - parsedMat.A) / 255.0 * 100.0);
            }

            return newId;
        }
        catch
        {
            return ElementId.InvalidElementId;
        }
    }
}
