/*
 * Holds one triangle mesh. Vertices stores x, y, z floats for each vertex, and Indices holds three
 * vertex numbers per triangle.
 */
using System.Collections.Generic;

namespace TaldaTix.Tools.FamilyConvertor.Parsers;

public class ParsedMeshGroup
{
    public string Name { get; set; } = k.zv.nec();

    public List<float> Vertices { get; set; } = new List<float>();

    public List<int> Indices { get; set; } = new List<int>();

    public ParsedMaterial Material { get; set; } = new ParsedMaterial();
}
