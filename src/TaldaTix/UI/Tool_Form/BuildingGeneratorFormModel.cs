/*
 * Flat set of settable strings for the building generator form, with no logic or defaults; any
 * property not assigned reads as null.
 */
namespace TaldaTix.Language.Tool_Form;

public class BuildingGeneratorFormModel
{
    public string Name { get; set; }
    public string RefLocation { get; set; }
    public string Location { get; set; }
    public string Radius { get; set; }
    public string SeparateObjects { get; set; }
    public string Layers { get; set; }
    public string Building { get; set; }
    public string Road { get; set; }
    public string Water { get; set; }
    public string GreenLand { get; set; }
    public string CommandButton { get; set; }
    /// <summary>
    /// Seven separate numbered step strings, Step01 to Step07, rather than a collection, so another
    /// step needs another property.
    /// </summary>
    public string Step01 { get; set; }
    public string Step02 { get; set; }
    public string Step03 { get; set; }
    public string Step04 { get; set; }
    public string Step05 { get; set; }
    public string Step06 { get; set; }
    public string Step07 { get; set; }
    public string InvalidPointList { get; set; }
}
