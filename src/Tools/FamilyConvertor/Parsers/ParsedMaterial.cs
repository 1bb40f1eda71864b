/*
 * Holds a mesh group's color as 0–255 bytes. The defaults are 200 for red, green and blue, with
 * opaque alpha 255.
 */
namespace TaldaTix.Tools.FamilyConvertor.Parsers;

public class ParsedMaterial
{
    public string Name { get; set; } = k.zv.nfh();

    public byte R { get; set; } = 200;

    public byte G { get; set; } = 200;

    public byte B { get; set; } = 200;

    public byte A { get; set; } = 255;
}
