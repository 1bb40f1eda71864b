/*
 * Two command classes configure the shared FoundationRebarCommand base. One covers footings, pads,
 * strips, beams and slabs and names piles as the kind to hand over; the other covers piles alone.
 * Each supplies its kinds, title and keys only through the overrides.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Tools.FoundationRebar.Model;
using TaldaTix.Tools.FoundationRebar.View;
using TaldaTix.Tools.FoundationRebar.ViewModel;
using TaldaTix.Tools.RebarCanvas;

namespace TaldaTix.Tools.FoundationRebar;

/// <summary>
/// Reinforcement for footings, strips, beams and slabs; piles are handed over to the pile command.
/// </summary>
[Transaction(TransactionMode.Manual)]
public class CommonFoundationRebar : FoundationRebarCommand {
    /// <summary>
    /// Kinds this command handles; piles are deliberately absent because they are listed as
    /// hand-over kinds below.
    /// </summary>
    private readonly FoundationKind[] _kinds = [FoundationKind.Footing, FoundationKind.Pad, FoundationKind.Strip, FoundationKind.Beam, FoundationKind.Slab];
    /// <summary>
    /// Kinds that this command passes on rather than reinforcing itself.
    /// </summary>
    private readonly FoundationKind[] _handOverKinds = [FoundationKind.Pile];

    protected override FoundationKind[] Kinds => _kinds;
    protected override string Title => LanguageModel.Instance.ToolForm.FoundationRebarForm.Title;
    protected override string SelectionKey => _31_21207802_tool.rb0000132;
    protected override FoundationKind[] HandOverKinds => _handOverKinds;
    /// <summary>
    /// Same key that PileRebar returns as its ProductKey, which links the hand-over to that
    /// command.
    /// </summary>
    protected override string HandOverProductKey => _31_41244802_tool.rb0000206;
}

/// <summary>
/// Reinforcement for piles.
/// </summary>
[Transaction(TransactionMode.Manual)]
public class PileRebar : FoundationRebarCommand {
    private readonly FoundationKind[] _kinds = [FoundationKind.Pile];

    protected override FoundationKind[] Kinds => _kinds;
    protected override string Title => LanguageModel.Instance.ToolForm.FoundationRebarForm.PileTitle;
    protected override string SelectionKey => _32_61081314_tool.rb0000187;
    /// <summary>
    /// Shares its value with HandOverProductKey in CommonFoundationRebar.
    /// </summary>
    protected override string ProductKey => _31_41244802_tool.rb0000206;
}
