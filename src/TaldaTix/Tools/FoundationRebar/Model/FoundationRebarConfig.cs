namespace TaldaTix.Tools.FoundationRebar.Model;

public enum FoundationKind
{
    Footing,
    Beam,
    Pile,
    Strip,
    Slab
}

public enum PileTieStyle
{
    Spiral,
    Hoops
}
