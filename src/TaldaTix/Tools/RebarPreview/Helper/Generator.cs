/*
 * Kinds of bar a rebar preview distinguishes, covering mesh layers, main bars, stirrups and
 * opening bars.
 */
using HelixToolkit.Wpf;

namespace TaldaTix.Tools.RebarPreview;

public enum PreviewBarKind
{
    Layer1Major,
    Layer1Minor,
    Layer2Major,
    Layer2Minor,
    EdgeBar,
    MainBar,
    Stirrup,
    OpeningUBar,
    OpeningMainBar,
    OpeningDiagonal,
    MainRound,
    MainSquare,
}
