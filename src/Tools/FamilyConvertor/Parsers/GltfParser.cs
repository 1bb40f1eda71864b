/*
 * Loads a glTF model with SharpGLTF and turns each mesh primitive into a ParsedMeshGroup holding
 * float positions, int indices and one color. Coordinates are rotated from glTF's Y-up frame into
 * Z-up, and the unit scale is left at meters. A primitive is dropped if it lacks the requested
 * vertex accessor or ends up with no vertices or no indices. The result can therefore hold zero
 * groups, which the builder rejects.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using SharpGLTF.Schema2;

namespace TaldaTix.Tools.FamilyConvertor.Parsers;

public static class GltfParser
{
    public static ParsedMeshData Parse(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath))
        {
            throw new ArgumentException(k.zv.ndv(), k.zv.ndw());
        }

        if (!File.Exists(filePath))
        {
            throw new FileNotFoundException(k.zv.nfa() + filePath);
        }

        string extension = Path.GetExtension(filePath).ToLowerInvariant();
        ModelRoot modelRoot;
        try
        {
            // If the extension equals this value, the file is read as a binary GLB stream. Any
            // other extension goes to ModelRoot.Load.
            if (extension == k.zv.ncp())
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    modelRoot = ModelRoot.ReadGLB(stream);
                }
            }
            else
            {
                modelRoot = ModelRoot.Load(filePath);
            }
        }
        catch (Exception ex)
        {
            // Any load failure is rethrown as InvalidOperationException, with the original
            // exception kept as the inner exception.
            throw new InvalidOperationException(k.zv.nfb() + ex.Message, ex);
        }

        ParsedMeshData parsedMeshData = new ParsedMeshData
        {
            SourceFilePath = filePath,
            SourceFormat = ((!(extension == k.zv.ncp())) ? k.zv.nfc() : k.zv.nfd()),
            UnitScaleToMeters = 1.0
        };

        foreach (Mesh logicalMesh in modelRoot.LogicalMeshes)
        {
            foreach (MeshPrimitive primitive in logicalMesh.Primitives)
            {
                ParsedMeshGroup parsedMeshGroup = new ParsedMeshGroup
                {
                    Name = logicalMesh.Name ?? k.zv.nec()
                };

                Accessor vertexAccessor = primitive.GetVertexAccessor(k.zv.nfe());
                if (vertexAccessor != null)
                {
                    // Each (x, y, z) is stored as (x, -z, y), a rotation about X that turns Y-up
                    // into Z-up without mirroring. For example, (1, 2, 3) becomes (1, -3, 2).
                    foreach (Vector3 item in vertexAccessor.AsVector3Array())
                    {
                        parsedMeshGroup.Vertices.Add(item.X);
                        parsedMeshGroup.Vertices.Add(0f - item.Z);
                        parsedMeshGroup.Vertices.Add(item.Y);
                    }

                    var indicesCollection = primitive.GetIndices();
                    parsedMeshGroup.Indices.AddRange(indicesCollection.Select((uint index) => (int)index));
                    parsedMeshGroup.Material = ReadMaterial(primitive);
                    // The group is added only when both lists are non-empty. The builder applies
                    // stricter limits later.
                    if (parsedMeshGroup.Vertices.Count > 0 && parsedMeshGroup.Indices.Count > 0)
                    {
                        parsedMeshData.MeshGroups.Add(parsedMeshGroup);
                    }
                }
            }
        }

        return parsedMeshData;
    }

    /// <summary>
    /// With no material, the defaults are returned. Otherwise the name is set, and the first
    /// channel whose key matches case-insensitively supplies the color. Its 0–1 components are
    /// scaled to bytes, so 0.5 * 255 = 127.5 truncates to 127. If no channel matches, only the name
    /// changes.
    /// </summary>
    private static ParsedMaterial ReadMaterial(MeshPrimitive primitive)
    {
        ParsedMaterial result = new ParsedMaterial();
        if (primitive.Material == null)
        {
            return result;
        }

        result.Name = primitive.Material.Name ?? k.zv.nff();
        foreach (MaterialChannel channel in primitive.Material.Channels)
        {
            if (string.Equals(channel.Key, k.zv.nfg(), StringComparison.OrdinalIgnoreCase))
            {
                Vector4 parameter = channel.Parameter;
                result.R = (byte)(parameter.X * 255f);
                result.G = (byte)(parameter.Y * 255f);
                result.B = (byte)(parameter.Z * 255f);
                result.A = (byte)(parameter.W * 255f);
                return result;
            }
        }

        return result;
    }
}
