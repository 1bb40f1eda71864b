/*
 * Carries parser output to the family builder: source path and format, a factor from source units
 * to meters, and the mesh groups.
 */
using System.Collections.Generic;

namespace TaldaTix.Tools.FamilyConvertor.Parsers;

public class ParsedMeshData
{
    public string SourceFilePath { get; set; }

    public string SourceFormat { get; set; }

    public double UnitScaleToMeters { get; set; } = 1.0;

    public List<ParsedMeshGroup> MeshGroups { get; set; } = new List<ParsedMeshGroup>();
}
