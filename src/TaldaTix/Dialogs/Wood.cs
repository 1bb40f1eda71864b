namespace TaldaTix.Dialogs;

/// <summary>Names used by the modelling sketches: brush keys (after the theme's brush prefix), property and part names.</summary>
public static class Wood
{
    public const string WdmBrushPrefix = "Bs.";
    public const string WdmFrameFill = "PrimarySoft";
    public const string WdmOutline = "LineStrong";
    public const string WdmInk = "Bg";
    public const string WdmFillRull = "FgFaint";
    public const string WdmGlass = "Primary";
    public const string WdmRed = "Danger";
    public const string WdmSketchLabel = "Opening";
    public const string WdmKindName = "Kind";
    public const string WdmView = "View";
    public const string WdmCaptionName = "Caption";
    public const string WdmLegendName = "Legend";
    public const string WdmLegendDefault = "Opening=" + WdmGlass + ";Framing=" + WdmRed;
    public const string WdmChromeHost = "PART_Legend";
}

/// <summary>Values the mock-up views share with the sketches.</summary>
public static class MockBridge
{
    public const string WdwLegend = Wood.WdmLegendDefault;
}
