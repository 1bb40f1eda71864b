/*
 * Loads an XML mesh file into a ParsedMeshData: Parse checks the path, loads the document, records
 * a unit scale and material colours, then turns each qualifying mesh element into a
 * ParsedMeshGroup. ParseMesh builds a case-insensitive table of float arrays, takes positions from
 * the array the vertices input references, may reorder their axes, and then appends indices from
 * the two kinds of primitive children through ReadTriangles and ReadPolylist. Those two helpers
 * share the same stride and offset logic and write directly into the group's Indices list.
 * Materials are read once per document, and the same dictionary is passed to each ParseMesh call
 * for lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TaldaTix.Tools.FamilyConvertor.Parsers;

public static class ColladaParser
{
    private static readonly XNamespace ColladaNamespace = k.zv.nez();

    public static ParsedMeshData Parse(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath))
        {
            throw new ArgumentException(k.zv.ndv(), k.zv.ndw());
        }

        if (!File.Exists(filePath))
        {
            throw new FileNotFoundException(k.zv.ndx() + filePath);
        }

        XDocument document;
        try
        {
            // Any load or XML parse failure is rethrown as InvalidOperationException, with the
            // original message appended to a fixed prefix and the original kept as the inner
            // exception.
            document = XDocument.Load(filePath);
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException(k.zv.ndy() + ex.Message, ex);
        }

        ParsedMeshData data = new ParsedMeshData
        {
            SourceFilePath = filePath,
            SourceFormat = k.zv.ndz()
        };

        // The scale is only recorded here; ParseMesh does not multiply vertex positions by it.
        data.UnitScaleToMeters = ReadUnitScale(document);
        bool zUp = IsZUp(document);
        Dictionary<string, ParsedMaterial> materials = ReadMaterials(document);

        IEnumerable<XElement> geometries = document.Descendants(ColladaNamespace + k.zv.nea());
        foreach (XElement geom in geometries)
        {
            XElement mesh = geom.Element(ColladaNamespace + k.zv.neb());
            if (mesh == null) continue;

            // A geometry element without the name attribute still gets a group, named with the
            // fallback text from k.zv.nec().
            ParsedMeshGroup group = ParseMesh(mesh, geom.Attribute(k.zv.nbq())?.Value ?? k.zv.nec(), zUp, materials);
            // Groups are dropped when ParseMesh returns null or when it yields no positions or no
            // indices, so MeshGroups can end up empty.
            if (group != null && group.Vertices.Count > 0 && group.Indices.Count > 0)
            {
                data.MeshGroups.Add(group);
            }
        }

        return data;
    }

    /// <summary>
    /// Returns 1.0 when the first matching element is missing, its attribute is absent, or the
    /// value is not an invariant-culture number.
    /// </summary>
    private static double ReadUnitScale(XDocument document)
    {
        XElement unit = document.Descendants(ColladaNamespace + k.zv.ned()).FirstOrDefault();
        if (unit == null) return 1.0;

        string meterValue = unit.Attribute(k.zv.nee())?.Value;
        if (meterValue != null && double.TryParse(meterValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double scale))
        {
            return scale;
        }

        return 1.0;
    }

    private static bool IsZUp(XDocument document)
    {
        XElement upAxis = document.Descendants(ColladaNamespace + k.zv.nef()).FirstOrDefault();
        // A missing element gives a null value, and the comparison is then false, so such
        // documents count as not matching.
        return string.Equals(upAxis?.Value, k.zv.neg(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Keys are case-insensitive effect ids; if two effects share an id, the later one overwrites
    /// the earlier.
    /// </summary>
    private static Dictionary<string, ParsedMaterial> ReadMaterials(XDocument document)
    {
        Dictionary<string, ParsedMaterial> materials = new Dictionary<string, ParsedMaterial>(StringComparer.OrdinalIgnoreCase);

        foreach (XElement effect in document.Descendants(ColladaNamespace + k.zv.neh()))
        {
            string effectId = effect.Attribute(k.zv.nei())?.Value;
            if (effectId == null) continue;

            // Only the first matching descendant is used, and the first of the three alternative
            // children found, in the order listed, supplies the colour.
            XElement technique = effect.Descendants(ColladaNamespace + k.zv.nej()).FirstOrDefault();
            if (technique == null) continue;

            XElement materialContent = technique.Element(ColladaNamespace + k.zv.nek())
                                    ?? technique.Element(ColladaNamespace + k.zv.nel())
                                    ?? technique.Element(ColladaNamespace + k.zv.nem());
            if (materialContent == null) continue;

            XElement effectEl = materialContent.Element(ColladaNamespace + k.zv.nen());
            if (effectEl == null) continue;

            XElement colorEl = effectEl.Element(ColladaNamespace + k.zv.neo());
            if (colorEl == null) continue;

            // The colour needs at least three components; shorter lists skip the effect entirely,
            // and a fourth component, when present, is read as alpha.
            string[] parts = colorEl.Value.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= 3)
            {
                ParsedMaterial parsedMaterial = new ParsedMaterial { Name = effectId };
                // Each channel is clamped to [0,1] and then scaled and truncated, so 0.5 gives
                // 127.5 and becomes 127. A component that fails to parse leaves that channel as
                // initialised.
                if (float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float r))
                    parsedMaterial.R = (byte)(Math.Min(1f, Math.Max(0f, r)) * 255);
                if (float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float g))
                    parsedMaterial.G = (byte)(Math.Min(1f, Math.Max(0f, g)) * 255);
                if (float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float b))
                    parsedMaterial.B = (byte)(Math.Min(1f, Math.Max(0f, b)) * 255);
                if (parts.Length >= 4 && float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float alpha))
                    parsedMaterial.A = (byte)(Math.Min(1f, Math.Max(0f, alpha)) * 255);

                materials[effectId] = parsedMaterial;
            }
        }

        return materials;
    }

    /// <summary>
    /// Returns null when the vertices element, its matching input or the referenced source is
    /// missing; the caller skips null groups.
    /// </summary>
    private static ParsedMeshGroup ParseMesh(XElement mesh, string name, bool zUp, Dictionary<string, ParsedMaterial> materials)
    {
        ParsedMeshGroup parsedMeshGroup = new ParsedMeshGroup { Name = name };
        Dictionary<string, float[]> sources = new Dictionary<string, float[]>(StringComparer.OrdinalIgnoreCase);

        foreach (XElement source in mesh.Elements(ColladaNamespace + k.zv.nep()))
        {
            string sourceId = source.Attribute(k.zv.nei())?.Value;
            if (sourceId == null) continue;

            XElement floatArray = source.Element(ColladaNamespace + k.zv.neq());
            if (floatArray == null) continue;

            // Tokens are split on any whitespace, including line breaks, and a token that fails to
            // parse becomes 0 instead of being dropped, so positions and counts stay aligned.
            float[] values = floatArray.Value.Trim().Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select((string token) =>
            {
                float.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
                return value;
            }).ToArray();

            sources[sourceId] = values;
        }

        XElement vertices = mesh.Element(ColladaNamespace + k.zv.ner());
        if (vertices == null) return null;

        XElement positionInput = vertices.Elements(ColladaNamespace + k.zv.nes())
                                      .FirstOrDefault(input => input.Attribute(k.zv.pji())?.Value == k.zv.nfe());
        if (positionInput == null) return null;

        // The leading '#' is stripped so the reference matches the bare id that the sources table
        // is keyed by.
        string positionSourceId = positionInput.Attribute(k.zv.nep())?.Value?.TrimStart('#');
        if (positionSourceId == null || !sources.ContainsKey(positionSourceId)) return null;

        float[] positions = sources[positionSourceId];
        // Positions are read in triples; one or two trailing values that do not complete a triple
        // are ignored.
        for (int i = 0; i + 2 < positions.Length; i += 3)
        {
            float x = positions[i];
            float y = positions[i + 1];
            float z = positions[i + 2];
            // When the up-axis check is false, each point (x, y, z) is stored as (x, -z, y), so
            // (1, 2, 3) becomes (1, -3, 2); otherwise it is copied unchanged.
            if (!zUp)
            {
                parsedMeshGroup.Vertices.Add(x);
                parsedMeshGroup.Vertices.Add(0f - z);
                parsedMeshGroup.Vertices.Add(y);
            }
            else
            {
                parsedMeshGroup.Vertices.Add(x);
                parsedMeshGroup.Vertices.Add(y);
                parsedMeshGroup.Vertices.Add(z);
            }
        }

        string matKey = null;
        foreach (XElement triangles in mesh.Elements(ColladaNamespace + k.zv.net()))
        {
            // Only the first non-null material attribute is kept, with triangle primitives checked
            // before polygon lists, so later primitives with other materials do not change the
            // group's material.
            matKey ??= triangles.Attribute(k.zv.nev())?.Value;
            ReadTriangles(triangles, parsedMeshGroup);
        }

        foreach (XElement polylist in mesh.Elements(ColladaNamespace + k.zv.neu()))
        {
            matKey ??= polylist.Attribute(k.zv.nev())?.Value;
            ReadPolylist(polylist, parsedMeshGroup);
        }

        if (matKey != null)
        {
            foreach (var kvp in materials)
            {
                // Matching is by substring in either direction, ignoring case, and stops at the
                // first entry in dictionary enumeration order. For example, a key "red" would
                // match "red-material".
                if (kvp.Key.Contains(matKey, StringComparison.OrdinalIgnoreCase) || matKey.Contains(kvp.Key, StringComparison.OrdinalIgnoreCase))
                {
                    parsedMeshGroup.Material = kvp.Value;
                    break;
                }
            }
        }

        return parsedMeshGroup;
    }

    /// <summary>
    /// Takes the index for the vertex input from each interleaved tuple, so the other inputs'
    /// indices, such as normals, are skipped.
    /// </summary>
    private static void ReadTriangles(XElement primitive, ParsedMeshGroup group)
    {
        List<XElement> inputs = primitive.Elements(ColladaNamespace + k.zv.nes()).ToList();
        // Stride is the largest input offset plus one, so offsets 0, 1 and 2 give a stride of 3.
        // An offset that is present but not an integer makes int.Parse throw FormatException.
        int stride = (inputs.Count > 0 ? (inputs.Max((XElement input) => int.Parse(input.Attribute(k.zv.nex())?.Value ?? k.zv.mji())) + 1) : 1);
        int vertexOffset = 0;
        XElement vertexInput = inputs.FirstOrDefault((XElement input) => input.Attribute(k.zv.pji())?.Value == k.zv.pjj());
        if (vertexInput != null)
        {
            // If the vertex offset does not parse, TryParse leaves it at 0.
            int.TryParse(vertexInput.Attribute(k.zv.nex())?.Value, out vertexOffset);
        }

        XElement indexList = primitive.Element(ColladaNamespace + k.zv.myw());
        if (indexList == null) return;

        int[] indices = indexList.Value.Trim().Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select((string token) =>
        {
            int.TryParse(token, out int value);
            return value;
        }).ToArray();

        // Indices are copied flat without regrouping, so the list is assumed to hold whole
        // triangles already. With stride 3 and offset 0, the indices at positions 0, 3, 6 and so
        // on are taken.
        int i = vertexOffset;
        while (i < indices.Length)
        {
            group.Indices.Add(indices[i]);
            i += stride;
        }
    }

    /// <summary>
    /// Uses the same stride and offset rules as ReadTriangles, but fan-triangulates each polygon
    /// using the per-polygon vertex counts.
    /// </summary>
    private static void ReadPolylist(XElement primitive, ParsedMeshGroup group)
    {
        List<XElement> inputs = primitive.Elements(ColladaNamespace + k.zv.nes()).ToList();
        int stride = (inputs.Count > 0 ? (inputs.Max((XElement input) => int.Parse(input.Attribute(k.zv.nex())?.Value ?? k.zv.mji())) + 1) : 1);
        int vertexOffset = 0;
        XElement vertexInput = inputs.FirstOrDefault((XElement input) => input.Attribute(k.zv.pji())?.Value == k.zv.pjj());
        if (vertexInput != null)
        {
            int.TryParse(vertexInput.Attribute(k.zv.nex())?.Value, out vertexOffset);
        }

        XElement vertexCounts = primitive.Element(ColladaNamespace + k.zv.ney());
        XElement indexList = primitive.Element(ColladaNamespace + k.zv.myw());
        if (indexList == null) return;

        int[] indices = indexList.Value.Trim().Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select((string token) =>
        {
            int.TryParse(token, out int value);
            return value;
        }).ToArray();

        // Without a counts element, indices are copied flat, exactly as ReadTriangles does, with
        // no triangulation.
        if (vertexCounts == null)
        {
            int i = vertexOffset;
            for (; i < indices.Length; i += stride)
            {
                group.Indices.Add(indices[i]);
            }
            return;
        }

        int[] counts = vertexCounts.Value.Trim().Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select((string token) =>
        {
            int.TryParse(token, out int value);
            return value;
        }).ToArray();

        // Position marks where the current polygon's tuples start in the flat index array.
        int position = 0;
        foreach (int count in counts)
        {
            List<int> polygon = new List<int>();
            for (int j = 0; j < count; j++)
            {
                // For example, with stride 2 and offset 0, a first polygon of count 3 reads
                // positions 0, 2 and 4. Positions past the end are skipped, which shrinks that
                // polygon.
                int index = position + j * stride + vertexOffset;
                if (index < indices.Length)
                {
                    polygon.Add(indices[index]);
                }
            }

            // Fan triangulation around the first vertex turns a quad a b c d into (a, b, c) and
            // (a, c, d). Polygons with fewer than three vertices add nothing.
            for (int m = 1; m < polygon.Count - 1; m++)
            {
                group.Indices.Add(polygon[0]);
                group.Indices.Add(polygon[m]);
                group.Indices.Add(polygon[m + 1]);
            }

            // Position advances by the full declared count even when some indices were missing, so
            // polygons after a short one keep their alignment.
            position += count * stride;
        }
    }
}
