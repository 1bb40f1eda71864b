/*
 * Lists foundation element kinds and the two tie styles for piles.
 */
namespace TaldaTix.Tools.FoundationRebar.Model;

public enum FoundationKind
{
    Footing,
    Beam,
    Pile,
    Strip,
    Slab,
    Pad
}

public enum PileTieStyle
{
    Spiral,
    Hoops
}
