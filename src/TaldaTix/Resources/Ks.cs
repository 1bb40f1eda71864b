/*
 * Each static method of zv returns one fixed string literal. Nothing is computed or cached, so
 * every call gives the same text.
 */
namespace TaldaTix.Resources.Ks;

internal static class zv
{
    public static string oee() => "PART_Close";
    public static string oeg() => "File";
    public static string oei() => "Badge";
    public static string oej() => "RibbonIcon";
    public static string oek() => "IconSource";
    public static string oel() => "Hint";
    public static string oem() => "Actions";
    public static string oqm() => "Bs.";
    public static string oqn() => "Segoe UI";
    public static string oqo() => "FgMuted";
    public static string pvf() => "Line";
}
