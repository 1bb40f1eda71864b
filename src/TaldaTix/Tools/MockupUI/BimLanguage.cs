/*
 * Static text source for the UI mock-ups; each method returns a fixed string. The groups cover CAD
 * layer names, checkout labels for durations and renewal, and pack resource paths of the tool
 * icons on the licence screens. The checkout labels include a day-month-year date format and a
 * separator. The values are constants, so callers get the same text regardless of language.
 */
namespace TaldaTix.Tools.MockupUI;

/// <summary>Strings of the mock-ups.</summary>
public static class BimLanguage
{
    // Line from CAD: layer names
    public static string mjn() => "A-WALL";
    public static string mjo() => "S-COLS";
    public static string mjp() => "A-DOOR";
    public static string mjq() => "A-GLAZ";
    public static string mjr() => "A-ANNO-DIMS";
    public static string mjs() => "A-ANNO-TEXT";

    // Checkout
    public static string mjt() => "1 year, renewed yearly";
    /// <summary>
    /// The leading space lets this text follow a number directly, giving the count with its unit;
    /// the same holds for the years label.
    /// </summary>
    public static string mju() => " months";
    public static string mjv() => "1 month";
    public static string mjw() => " years";
    public static string mjx() => "1 year";
    public static string mjy() => "years";
    public static string mjz() => "months";
    public static string mka() => "Number of years";
    public static string mkb() => "Number of months";
    public static string mkc() => "KM ";
    /// <summary>
    /// The trailing space lets a formatted date follow directly.
    /// </summary>
    public static string mkd() => "Expires ";
    public static string mke() => "dd MMM yyyy";
    public static string mkf() => " · ";
    public static string mkj() => "Renews every year";

    // Licences: tool icons
    public static string mkk() => "pack://application:,,,/TaldaTix;component/Resources/Images/frame_rebar.png";
    public static string mkl() => "pack://application:,,,/TaldaTix;component/Resources/Images/column_rebar.png";
    public static string mkm() => "pack://application:,,,/TaldaTix;component/Resources/Images/floor_rebar.png";
    public static string mkn() => "pack://application:,,,/TaldaTix;component/Resources/Images/foundation_rebar.png";
}
