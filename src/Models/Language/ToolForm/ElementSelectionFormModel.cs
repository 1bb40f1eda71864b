/*
 * Holds a flat set of settable string properties, grouped as two header entries, button,
 * description, prompt and message entries, and seven category names. Every property starts from
 * its own call on k.zv, made when an instance is constructed.
 */
namespace TaldaTix.Models.Language.Tool_Form;

public class ElementSelectionFormModel
{
    /// <summary>
    /// Defaults are filled once per instance. Assigning a property afterwards replaces the value
    /// without calling k.zv again.
    /// </summary>
    public string Name { get; set; } = k.zv.nps();
    public string Content { get; set; } = k.zv.npt();

    /// <summary>
    /// Entries pair by prefix, such as PickButton with PickDescription. SelectedEmptyDescription is
    /// an extra description with no button of its own.
    /// </summary>
    public string SelectedButton { get; set; } = k.zv.npu();
    public string SelectedDescription { get; set; } = k.zv.npv();
    public string SelectedEmptyDescription { get; set; } = k.zv.npw();
    public string PickButton { get; set; } = k.zv.npx();
    public string PickDescription { get; set; } = k.zv.npy();
    public string RectangleButton { get; set; } = k.zv.npz();
    public string RectangleDescription { get; set; } = k.zv.nqa();
    public string ActiveViewButton { get; set; } = k.zv.nqb();
    public string ActiveViewDescription { get; set; } = k.zv.nqc();
    public string CancelButton { get; set; } = k.zv.nqd();
    public string PickPrompt { get; set; } = k.zv.nqe();
    public string RectanglePrompt { get; set; } = k.zv.nqf();
    public string SkippedMessage { get; set; } = k.zv.nqg();

    public string Beams { get; set; } = k.zv.nqh();
    public string StructuralColumns { get; set; } = k.zv.nqi();
    public string Elements { get; set; } = k.zv.mpm();
    public string Floors { get; set; } = k.zv.nqj();
    public string Walls { get; set; } = k.zv.nqk();
    public string Foundations { get; set; } = k.zv.nql();
    public string Openings { get; set; } = k.zv.nqm();
}
