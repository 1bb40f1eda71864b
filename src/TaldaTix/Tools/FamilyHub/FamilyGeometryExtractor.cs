/*
 * Turns Revit geometry into triangle lists grouped by material, then writes three temp files that
 * share one random name: a gzip-compressed MessagePack geometry file, a JSON tracking file holding
 * that file's byte ranges and bounding box, and a gzip-compressed MessagePack information file.
 * Both public entry points follow the same path. CollectGeometry walks the geometry, recursing
 * through instances, and hands faces to AddSolid and meshes to AddMesh. These append vertices and
 * offset triangle indices into one ViralutionSolid per material index, and widen six min/max
 * values passed by ref. Extract maps a placed instance into its local coordinates, while
 * ExtractFromFamilyDocument keeps family coordinates and logs through CountGeometry. Material
 * index 0 is the default material that each entry point places first, and each returns null when
 * nothing was collected or an exception was caught.
 */
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.Models.Viralution;
using MessagePack;
using MessagePack.Resolvers;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace TaldaTix.Tools.FamilyHub;

/// <summary>
/// Extracts 3D geometry from a Revit family and writes the three temporary
/// files the Viralution geometry pipeline works with:
///
///   • {id}.hsv  — ViralutionInformationV3  : parameters, relationships
///   • {id}.hsm  — materials + List&lt;ViralutionElement&gt; : geometry
///   • {id}.hsb  — ViralutionTrackingModel  : per-file byte ranges + camera data
/// </summary>
public static class FamilyGeometryExtractor
{
    /// <summary>
    /// Contractless resolver that also covers private members, so the models and RenderMaterial
    /// serialize without MessagePack attributes; every file written here uses these same options.
    /// </summary>
    private static readonly MessagePackSerializerOptions s_messagePackOptions =
        ContractlessStandardResolverAllowPrivate.Options;

    // ────────────────────────────────────────────────────────────────────────
    //  Materialization helpers
    // ────────────────────────────────────────────────────────────────────────

    #region Materialization

    /// <summary>
    /// Recursively walks a GeometryElement and counts the Solids, Meshes and
    /// instanced sub-geometries encountered.
    /// </summary>
    private static void CountGeometry(GeometryElement geometry, ref int solidCount, ref int meshCount, ref int instanceCount, List<string> diagnostics = null, string prefix = "")
    {
        // Counts arrive by ref and are shared across the whole recursion and across repeated
        // calls, so a caller looping over elements gets running totals rather than per-element
        // figures.
        foreach (GeometryObject ob in geometry)
        {
            if (ob is Solid solid)
            {
                // A solid without faces is not counted; only its volume is reported, just as a
                // zero-triangle mesh below is only reported.
                if (solid.Faces.Size > 0)
                {
                    solidCount++;
                }
                else
                {
                    diagnostics?.Add($"{prefix}Empty {solid.Volume} volume solid (no faces)");
                }
            }
            else if (ob is Mesh mesh)
            {
                if (mesh.NumTriangles > 0) meshCount++;
                else diagnostics?.Add($"{prefix} mesh with 0 triangles");
            }
            else if (ob is GeometryInstance instance)
            {
                instanceCount++;
                // Recurse into instance referenced geometry as well.
                GeometryElement instanceGeometry = instance.GetInstanceGeometry();
                // The prefix grows by "Instance " per nesting level, so a curve two instances deep
                // is logged as "Instance Instance Unknown geometry type: Curve".
                if (instanceGeometry != null) CountGeometry(instanceGeometry, ref solidCount, ref meshCount, ref instanceCount, diagnostics, $"{prefix}Instance ");
            }
            else
            {
                // Anything other than a solid, mesh or instance, such as curves or points, is
                // logged and never counted.
                diagnostics?.Add($"{prefix}Unknown geometry type: {ob.GetType().Name}");
            }
        }
    }

    /// <summary>
    /// Routes each non-empty solid to AddSolid and each non-empty mesh to AddMesh, silently
    /// ignoring empty ones and every other object type. Every recursion level receives the same
    /// transform, because GetInstanceGeometry already returns nested geometry placed by its
    /// instance, so only the outer mapping is left to apply.
    /// </summary>
    private static void CollectGeometry(
        Document doc,
        GeometryElement geometry,
        Transform transform,
        List<RenderMaterial> materials,
        Dictionary<ElementId, int> materialIndices,
        Dictionary<int, ViralutionSolid> solidsByMaterial,
        ref double minX, ref double minY, ref double minZ,
        ref double maxX, ref double maxY, ref double maxZ)
    {
        foreach (GeometryObject ob in geometry)
        {
            if (ob is Solid solid && solid.Faces.Size > 0)
            {
                AddSolid(doc, solid, transform, materials, materialIndices, solidsByMaterial, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            }
            else if (ob is Mesh mesh && mesh.NumTriangles > 0)
            {
                AddMesh(mesh, transform, solidsByMaterial, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            }
            else if (ob is GeometryInstance instance)
            {
                GeometryElement instanceGeometry = instance.GetInstanceGeometry();
                if (instanceGeometry != null) CollectGeometry(doc, instanceGeometry, transform, materials, materialIndices, solidsByMaterial, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            }
        }
    }

    /// <summary>
    /// Triangulates each face and appends it to the ViralutionSolid of that face's material,
    /// registering the material in materials and materialIndices the first time its id is seen.
    /// Faces of one solid can land in different targets, and faces of different solids with the
    /// same material share one target.
    /// </summary>
    private static void AddSolid(
        Document doc, Solid solid, Transform transform,
        List<RenderMaterial> materials, Dictionary<ElementId, int> materialIndices, Dictionary<int, ViralutionSolid> solidsByMaterial,
        ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ)
    {
        foreach (Face face in solid.Faces)
        {
            // Faces yielding no triangles are skipped before any material lookup, so their
            // materials are never registered.
            Mesh mesh = face.Triangulate();
            if (mesh == null || mesh.NumTriangles == 0) continue;

            ElementId materialId = face.MaterialElementId;
            int materialIndex = 0;
            // TryGetValue sets materialIndex to 0 on a miss, so an invalid id, or an id whose
            // element is not a Material, falls back to the default at index 0. A newly seen
            // Material takes the next list position, e.g. with the default plus one entry already
            // present it becomes index 2.
            if (materialId != ElementId.InvalidElementId && !materialIndices.TryGetValue(materialId, out materialIndex))
            {
                if (doc.GetElement(materialId) is Autodesk.Revit.DB.Material material)
                {
                    RenderMaterial renderMaterial = new RenderMaterial(material.Color.Red, material.Color.Green, material.Color.Blue, material.Transparency);
                    renderMaterial.Name = material.Name;
                    materialIndex = materials.Count;
                    materials.Add(renderMaterial);
                    materialIndices[materialId] = materialIndex;
                }
            }

            // Targets are created lazily, one per material index; AddMesh shares this dictionary,
            // so loose meshes and faces without a material meet in the index 0 solid.
            if (!solidsByMaterial.TryGetValue(materialIndex, out var target))
            {
                target = new ViralutionSolid { MaterialIndex = materialIndex };
                solidsByMaterial[materialIndex] = target;
            }

            // Revit triangle indices refer to this face's mesh only, so offsetting by the vertices
            // already in the target keeps them valid after concatenation, e.g. with 12 existing
            // vertices triangle (0,1,2) is stored as 12,13,14. Vertices shared by neighbouring
            // faces are appended again for each face.
            int baseIndex = target.Vertices.Count;
            foreach (XYZ vertex in mesh.Vertices)
            {
                Point point = new Point(transform.OfPoint(vertex));
                target.Vertices.Add(point);
                // The box grows over transformed points, so it uses the same coordinates as the
                // written vertices; with the callers' MaxValue/MinValue seeds the first point sets
                // all six bounds.
                if (point.X < minX) minX = point.X; if (point.Y < minY) minY = point.Y; if (point.Z < minZ) minZ = point.Z;
                if (point.X > maxX) maxX = point.X; if (point.Y > maxY) maxY = point.Y; if (point.Z > maxZ) maxZ = point.Z;
            }
            for (int triangleIndex = 0; triangleIndex < mesh.NumTriangles; triangleIndex++)
            {
                MeshTriangle triangle = mesh.get_Triangle(triangleIndex);
                // Indices are always appended in triples, so Indices.Count stays a multiple of
                // three.
                target.Indices.Add(baseIndex + (int)triangle.get_Index(0));
                target.Indices.Add(baseIndex + (int)triangle.get_Index(1));
                target.Indices.Add(baseIndex + (int)triangle.get_Index(2));
            }
        }
    }

    /// <summary>
    /// Same append logic as AddSolid, but for a loose Mesh and always into material index 0, since
    /// no material lookup is done for meshes.
    /// </summary>
    private static void AddMesh(
        Mesh mesh, Transform transform,
        Dictionary<int, ViralutionSolid> solidsByMaterial,
        ref double minX, ref double minY, ref double minZ,
        ref double maxX, ref double maxY, ref double maxZ)
    {
        int materialIndex = 0;
        if (!solidsByMaterial.TryGetValue(materialIndex, out var target))
        {
            target = new ViralutionSolid { MaterialIndex = materialIndex };
            solidsByMaterial[materialIndex] = target;
        }

        int baseIndex = target.Vertices.Count;
        foreach (XYZ vertex in mesh.Vertices)
        {
            Point point = new Point(transform.OfPoint(vertex));
            target.Vertices.Add(point);
            if (point.X < minX) minX = point.X; if (point.Y < minY) minY = point.Y; if (point.Z < minZ) minZ = point.Z;
            if (point.X > maxX) maxX = point.X; if (point.Y > maxY) maxY = point.Y; if (point.Z > maxZ) maxZ = point.Z;
        }
        for (int triangleIndex = 0; triangleIndex < mesh.NumTriangles; triangleIndex++)
        {
            MeshTriangle triangle = mesh.get_Triangle(triangleIndex);
            target.Indices.Add(baseIndex + (int)triangle.get_Index(0));
            target.Indices.Add(baseIndex + (int)triangle.get_Index(1));
            target.Indices.Add(baseIndex + (int)triangle.get_Index(2));
        }
    }

    #endregion

    #region Information v3 builder

    /// <summary>
    /// Builds the information model for one placed instance: one definition per non-empty instance
    /// parameter and then per type parameter, a parameter list pointing into those definitions, and
    /// relationships to every material and to the type. Definitions are not shared, so a name
    /// present on both instance and type yields two definitions.
    /// </summary>
    private static ViralutionInformationV3 BuildInformation(Document doc, FamilyInstance instance, List<RenderMaterial> materials)
    {
        ViralutionInformationV3 information = new ViralutionInformationV3
        {
            Version = 3,
            Defs = new List<object>(),
            Templates = new List<List<List<object>>>(),
            Elements = new Dictionary<string, object>(),
            Relationships = new List<object>()
        };

        string elementId = instance.Id.IntValue().ToString();
        var defs = new List<object>();
        var parameters = new List<List<object>>();

        foreach (Parameter parameter in instance.Parameters)
        {
            if (!parameter.HasValue) continue;
            // The formatted display value is preferred, with the raw string as fallback; a
            // parameter still empty after that is skipped, so no definition is ever added without
            // a matching value.
            string value = parameter.AsValueString() ?? parameter.AsString() ?? "";
            if (string.IsNullOrEmpty(value)) continue;

            // The index is taken before the Add, so it is the position of the definition about to
            // be appended; e.g. two instance parameters get 0 and 1, and the first type parameter
            // continues the same sequence with 2.
            int defIndex = defs.Count;
            defs.Add(new Dictionary<string, object>
            {
                ["name"] = parameter.Definition.Name,
                ["shortName"] = null!,
                ["typeName"] = "Text",
                ["internalName"] = parameter.Definition.Name,
                ["parameterGroup"] = null!,
                ["parameterType"] = null!,
                ["userCreated"] = parameter.IsShared,
                ["readOnly"] = parameter.IsReadOnly,
                ["OnType"] = false
            });
            // Each entry is a two-item pair: definition index, then value text.
            parameters.Add(new List<object> { defIndex, value });
        }

        ElementId typeId = instance.GetTypeId();
        if (typeId != ElementId.InvalidElementId)
        {
            Element type = doc.GetElement(typeId);
            if (type != null)
            {
                // Type parameters follow the instance ones and are marked OnType true; their
                // values belong to the type and are the same for every instance of it.
                foreach (Parameter parameter in type.Parameters)
                {
                    if (!parameter.HasValue) continue;
                    string value = parameter.AsValueString() ?? parameter.AsString() ?? "";
                    if (string.IsNullOrEmpty(value)) continue;

                    int defIndex = defs.Count;
                    defs.Add(new Dictionary<string, object>
                    {
                        ["name"] = parameter.Definition.Name,
                        ["shortName"] = null!,
                        ["typeName"] = "Text",
                        ["internalName"] = parameter.Definition.Name,
                        ["parameterGroup"] = null!,
                        ["parameterType"] = null!,
                        ["userCreated"] = parameter.IsShared,
                        ["readOnly"] = parameter.IsReadOnly,
                        ["OnType"] = true
                    });
                    parameters.Add(new List<object> { defIndex, value });
                }
            }
        }

        information.Defs = defs;
        // Each element entry holds an empty child list plus the parameter pairs built above.
        information.Elements[elementId] = new Dictionary<string, object>
        {
            ["elements"] = new List<int>(),
            ["parameters"] = parameters
        };

        // Materials are named m0, m1 and so on by list position, matching the order written to the
        // geometry file; m0, the default, is listed even when no triangle used it.
        for (int materialIndex = 0; materialIndex < materials.Count; materialIndex++)
        {
            information.Relationships.Add(new Dictionary<string, object>
            {
                ["element_id"] = elementId,
                ["association_id"] = $"m{materialIndex}",
                ["property"] = "ATTACHMENT"
            });
        }

        // The TYPE link uses the type's id text; an instance without a type gets only material
        // relationships.
        if (typeId != ElementId.InvalidElementId)
        {
            information.Relationships.Add(new Dictionary<string, object>
            {
                ["element_id"] = elementId,
                ["association_id"] = typeId.IntValue().ToString(),
                ["property"] = "TYPE"
            });
        }

        return information;
    }

    #endregion

    #region Main entry point

    /// <summary>
    /// Extracts the geometry of a placed family instance, in the instance's
    /// local coordinates, and writes the tracking, geometry and information
    /// files to the temp folder. Returns null when nothing could be extracted.
    /// </summary>
    public static (string TrackingFilePath, string GeometryFilePath, string InformationFilePath)?
        Extract(Document doc, FamilyInstance instance)
    {
        // Any exception from the Revit API, serialization or file IO becomes null; files written
        // before the failure stay in the temp folder.
        try
        {
            // The total transform places the instance in the model; its inverse maps the
            // instance's placed geometry back to family coordinates, so moving or rotating the
            // instance leaves the output unchanged.
            Transform toLocal = instance.GetTotalTransform().Inverse;

            // Index 0 is a default material that receives faces without a valid material and every
            // loose mesh.
            var materials = new List<RenderMaterial> { new RenderMaterial() };
            var materialIndices = new Dictionary<ElementId, int>();

            // Fine detail yields the fullest geometry; references are not requested because only
            // triangles and vertices are read.
            var options = new Options
            {
                DetailLevel = ViewDetailLevel.Fine,
                ComputeReferences = false
            };
            GeometryElement geometry = instance.get_Geometry(options);
            // A null geometry element ends extraction before any file is written.
            if (geometry == null) return null;

            var solidsByMaterial = new Dictionary<int, ViralutionSolid>();
            double minX = double.MaxValue, minY = double.MaxValue, minZ = double.MaxValue;
            double maxX = double.MinValue, maxY = double.MinValue, maxZ = double.MinValue;

            CollectGeometry(doc, geometry, toLocal, materials, materialIndices, solidsByMaterial, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            // With no triangles nothing is written, which also keeps the MaxValue/MinValue seeds
            // out of the tracking file.
            if (solidsByMaterial.Count == 0) return null;

            var solids = solidsByMaterial.Values.ToList();

            // The element id is the instance id text, the same key BuildInformation uses for its
            // element entry and relationships.
            var element = new ViralutionElement
            {
                Id = instance.Id.IntValue().ToString(),
                Solids = solids,
                Instances = new List<RevitTransform>()
            };
            var elements = new List<ViralutionElement> { element };

            // One random name ties the three files together; only the extension differs.
            string fileId = Guid.NewGuid().ToString("N");
            string geometryPath = Path.Combine(Path.GetTempPath(), fileId + ".hsm");

            long materialsEnd, elementsEnd;
            // The geometry file holds two gzip members back to back: the materials list, then the
            // element list.
            using (var fs = new FileStream(geometryPath, FileMode.Create, FileAccess.Write))
            {
                byte[] mat = MessagePackSerializer.Serialize(materials, s_messagePackOptions);
                using (var gz = new GZipStream(fs, CompressionMode.Compress, leaveOpen: true))
                    gz.Write(mat, 0, mat.Length);
                // Position is read after the GZipStream is disposed, because disposing flushes the
                // compressed data and gzip trailer into fs, while leaveOpen keeps fs usable for
                // the second member; reading it earlier would give a short offset.
                materialsEnd = fs.Position;

                byte[] elem = MessagePackSerializer.Serialize(elements, s_messagePackOptions);
                using (var gz = new GZipStream(fs, CompressionMode.Compress, leaveOpen: true))
                    gz.Write(elem, 0, elem.Length);
                // elementsEnd equals the file length, so the two ranges together cover the whole
                // file without a gap.
                elementsEnd = fs.Position;
            }

            string trackingPath = Path.Combine(Path.GetTempPath(), fileId + ".hsb");
            // Each range is a start and end offset into the compressed file, the end of one being
            // the start of the next; e.g. a 120-byte materials member and a 3000-byte elements
            // member give 0–120 and 120–3120.
            string trackingJson = JsonSerializer.Serialize(new ViralutionTrackingModel
            {
                Data = new Dictionary<string, List<List<long>>>
                {
                    ["v3.0.hsm"] = new List<List<long>> { new List<long> { 0, materialsEnd } },
                    ["v3.1.hsm"] = new List<List<long>> { new List<long> { materialsEnd, elementsEnd } }
                },
                CameraData = new ViralutionCameraData
                {
                    box = new ViralutionBoundingBox
                    {
                        min = new Point(minX, minY, minZ),
                        max = new Point(maxX, maxY, maxZ)
                    }
                },
                Type = "hsc"
            }, new JsonSerializerOptions { WriteIndented = false });
            File.WriteAllText(trackingPath, trackingJson);

            string informationPath = Path.Combine(Path.GetTempPath(), fileId + ".hsv");
            // BuildInformation receives the final materials list, so its m-index relationships
            // line up with the list just written.
            ViralutionInformationV3 information = BuildInformation(doc, instance, materials);
            using (var fs = new FileStream(informationPath, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = MessagePackSerializer.Serialize(information, s_messagePackOptions);
                using (var gz = new GZipStream(fs, CompressionMode.Compress, leaveOpen: true))
                    gz.Write(bytes, 0, bytes.Length);
            }

            return (trackingPath, geometryPath, informationPath);
        }
        catch (Exception)
        {
            // The exception is discarded, so a caller sees the same null as for an instance with
            // no triangles.
            return null;
        }
    }

    /// <summary>
    /// Extracts the geometry of an open family document and writes the
    /// tracking, geometry and information files to the temp folder.
    /// Progress notes are appended to <paramref name="diagnostics"/> when given.
    /// Returns null when nothing could be extracted.
    /// </summary>
    public static (string TrackingFilePath, string GeometryFilePath, string InformationFilePath)?
        ExtractFromFamilyDocument(
        Document familyDoc,
        List<string> diagnostics = null)
    {
        // Produces the same three files as Extract but from a family document: geometry keeps
        // family coordinates through the identity transform, elements are gathered by class rather
        // than from one instance, and the information file carries no definitions or parameters.
        try
        {
            // No instance transform on the family document level — instances
            // are placed by the project user later.
            Transform identity = Transform.Identity;

            var materials = new List<RenderMaterial> { new RenderMaterial() };
            var materialIndices = new Dictionary<ElementId, int>();

            var solidsByMaterial = new Dictionary<int, ViralutionSolid>();
            double minX = double.MaxValue, minY = double.MaxValue, minZ = double.MaxValue;
            double maxX = double.MinValue, maxY = double.MinValue, maxZ = double.MinValue;

            // Only solid generic forms are kept; void forms are dropped and reported as skipped.
            IList<Element> genericForms = new FilteredElementCollector(familyDoc)
                .OfClass(typeof(GenericForm))
                .ToElements();
            var solidForms = genericForms.Cast<GenericForm>().Where(x => x.IsSolid).Cast<Element>().ToList();
            int skippedForms = genericForms.Count - solidForms.Count;

            IList<Element> freeForms = new FilteredElementCollector(familyDoc)
                .OfClass(typeof(FreeFormElement))
                .ToElements();

            IList<Element> imports = new FilteredElementCollector(familyDoc)
                .OfClass(typeof(ImportInstance))
                .ToElements();

            IList<Element> familyInstances = new FilteredElementCollector(familyDoc)
                .OfClass(typeof(FamilyInstance))
                .ToElements();

            // Candidate order sets the order in which triangles are appended within each material:
            // solid forms, then free forms, imports and family instances.
            var candidates = solidForms.Concat(freeForms).Concat(imports).Concat(familyInstances).ToList();

            if (diagnostics != null)
            {
                diagnostics.Add(
                    $"ExtractFromFamilyDocument candidates: " +
                    $"{solidForms.Count} solid generic forms, " +
                    $"{skippedForms} non-solid generic forms skipped, " +
                    $"{freeForms.Count} free-form elements, " +
                    $"{imports.Count} import instances, " +
                    $"{familyInstances.Count} detail-component family instances, " +
                    $"{candidates.Count} total candidates");
            }

            // Fallback: every non-type element that yields geometry.
            if (candidates.Count == 0)
            {
                // When no class filter matched, every non-type element that returns geometry is
                // used instead; elements whose get_Geometry throws count as having none.
                var fallback = new FilteredElementCollector(familyDoc)
                    .WhereElementIsNotElementType()
                    .Where(x =>
                    {
                        try
                        {
                            return x.get_Geometry(new Options
                            {
                                DetailLevel = ViewDetailLevel.Fine,
                                IncludeNonVisibleObjects = true
                            }) != null;
                        }
                        catch
                        {
                            return false;
                        }
                    })
                    .ToList();
                if (diagnostics != null)
                {
                    diagnostics.Add(
                        $"ExtractFromFamilyDocument: falling back to full 3D volume " +
                        $"extraction for {fallback.Count} geometry-bearing elements.");
                }
                // Logging only; this loop changes no state.
                foreach (Element fallbackElement in fallback)
                {
                    if (diagnostics != null)
                    {
                        diagnostics.Add(
                            $"  candidate [{fallbackElement.GetType().Name}] Id={fallbackElement.Id.IntValue()} " +
                            $"Category={fallbackElement.Category?.Name ?? "<none>"}");
                    }
                }
                candidates = fallback;
            }

            int solidCount = 0, meshCount = 0, instanceCount = 0;
            int elementsWithVariedCaps = 0;
            foreach (Element candidate in candidates)
            {
                // Non-visible objects are included, unlike in Extract, so hidden geometry is
                // collected as well.
                var geometryOptions = new Options
                {
                    DetailLevel = ViewDetailLevel.Fine,
                    ComputeReferences = false,
                    IncludeNonVisibleObjects = true,
                };
                // A null geometry skips the candidate without touching counts, targets or the box.
                GeometryElement geometry = candidate.get_Geometry(geometryOptions);
                if (geometry == null)
                {
                    if (diagnostics != null)
                    {
                        diagnostics.Add(
                            $"  candidate [{candidate.GetType().Name}] Id={candidate.Id.IntValue()} " +
                            $"returned null get_Geometry — SKIPPED");
                    }
                    continue;
                }

                // Vertex sums taken before and after give how many vertices this candidate added,
                // across all materials, including ones that landed in already existing targets.
                int before = solidsByMaterial.Values.Sum(x => x.Vertices.Count);
                // Accumulate solid/mesh/instance counts per element.
                CountGeometry(geometry, ref solidCount, ref meshCount, ref instanceCount, diagnostics, "");
                // CountGeometry above only tallies and logs; this call does the actual collection
                // from the same geometry with the identity transform.
                CollectGeometry(familyDoc, geometry, identity, materials, materialIndices, solidsByMaterial, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                int after = solidsByMaterial.Values.Sum(x => x.Vertices.Count);
                // Counts candidates that contributed at least one vertex.
                if (after > before)
                {
                    elementsWithVariedCaps++;
                }
                if (diagnostics != null)
                {
                    diagnostics.Add(
                        $"  candidate [{candidate.GetType().Name}] Id={candidate.Id.IntValue()} " +
                        $"materialized {after - before} vertices");
                }
            }

            if (diagnostics != null)
            {
                diagnostics.Add(
                    $"Extraction summary: {solidCount} faces/cap surfaces, {meshCount} triangulated meshes, " +
                    $"{instanceCount} instance geometries.  Total materialized into {solidsByMaterial.Count} mat(s) " +
                    $"with {solidsByMaterial.Values.Sum(x => x.Vertices.Count)} total vertices.");
            }

            // Returns before any file is created, so the unset MaxValue/MinValue bounds never
            // reach a tracking file.
            if (solidsByMaterial.Count == 0)
            {
                diagnostics?.Add("ZERO materialized solids — .hsm will be empty stub.");
                return null;
            }

            var solids = solidsByMaterial.Values.ToList();

            // The element id is the fixed text "v3.0.hsm", the same text used as the first
            // tracking key, the information element key and every relationship's element_id.
            var element = new ViralutionElement
            {
                Id = "v3.0.hsm",
                Solids = solids,
                Instances = new List<RevitTransform>()  // empty for a family doc
            };
            var elements = new List<ViralutionElement> { element };

            string fileId = Guid.NewGuid().ToString("N");
            string geometryPath = Path.Combine(Path.GetTempPath(), fileId + ".hsm");

            long materialsEnd, elementsEnd;
            // Written exactly as in Extract: two gzip members, with each offset read after that
            // member's stream is disposed.
            using (var fs = new FileStream(geometryPath, FileMode.Create, FileAccess.Write))
            {
                byte[] mat = MessagePackSerializer.Serialize(materials, s_messagePackOptions);
                using (var gz = new GZipStream(fs, CompressionMode.Compress, leaveOpen: true))
                    gz.Write(mat, 0, mat.Length);
                materialsEnd = fs.Position;

                byte[] elem = MessagePackSerializer.Serialize(elements, s_messagePackOptions);
                using (var gz = new GZipStream(fs, CompressionMode.Compress, leaveOpen: true))
                    gz.Write(elem, 0, elem.Length);
                elementsEnd = fs.Position;
            }

            string trackingPath = Path.Combine(Path.GetTempPath(), fileId + ".hsb");
            string trackingJson = JsonSerializer.Serialize(new ViralutionTrackingModel
            {
                Data = new Dictionary<string, List<List<long>>>
                {
                    ["v3.0.hsm"] = new List<List<long>> { new List<long> { 0, materialsEnd } },
                    ["v3.1.hsm"] = new List<List<long>> { new List<long> { materialsEnd, elementsEnd } }
                },
                CameraData = new ViralutionCameraData
                {
                    box = new ViralutionBoundingBox
                    {
                        min = new Point(minX, minY, minZ),
                        max = new Point(maxX, maxY, maxZ)
                    }
                },
                Type = "hsc"
            }, new JsonSerializerOptions { WriteIndented = false });
            File.WriteAllText(trackingPath, trackingJson);

            // Information file with the primary element and its material relationships.
            string informationPath = Path.Combine(Path.GetTempPath(), fileId + ".hsv");
            // Built inline rather than through BuildInformation, with no definitions, no
            // parameters and no TYPE relationship, because there is no placed instance here.
            var relatedHsv = new ViralutionInformationV3
            {
                Version = 3,
                Defs = new List<object>(),
                Templates = new List<List<List<object>>>(),
                Elements = new Dictionary<string, object>
                {
                    ["v3.0.hsm"] = new Dictionary<string, object>
                    {
                        ["elements"] = new List<int>(),
                        ["parameters"] = new List<List<object>>()
                    }
                },
                Relationships = new List<object>()
            };

            // One ATTACHMENT relationship per material, tied to the primary element.
            for (int materialIndex = 0; materialIndex < materials.Count; materialIndex++)
            {
                relatedHsv.Relationships.Add(new Dictionary<string, object>
                {
                    ["element_id"] = "v3.0.hsm",
                    ["association_id"] = $"m{materialIndex}",
                    ["property"] = "ATTACHMENT"
                });
            }

            // A single gzip member; no offsets are recorded for the information file.
            using (var fs = new FileStream(informationPath, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = MessagePackSerializer.Serialize(
                    relatedHsv, s_messagePackOptions);
                using (var gz = new GZipStream(fs, CompressionMode.Compress, leaveOpen: true))
                    gz.Write(bytes, 0, bytes.Length);
            }

            return (trackingPath, geometryPath, informationPath);
        }
        catch (Exception ex)
        {
            // Unlike Extract, the exception type and message go to diagnostics before null is
            // returned; files already written are left in place.
            diagnostics?.Add($"ExtractFromFamilyDocument threw {ex.GetType().Name}: {ex.Message}");
            return null;
        }
    }

    #endregion
}
