/*
 * Parses the formwork tool's shared-parameter GUIDs from localized resource strings the first time
 * the class is used.
 */
using System;
using TaldaTix.Localization;

namespace TaldaTix.Tools.Formwork.Models;

public class FormworkSharedParameterGuid
{
    /// <summary>
    /// Guid.Parse throws on a malformed string, and since this runs in a static initializer, first
    /// access to any field then fails with TypeInitializationException.
    /// </summary>
    public static Guid
        TALDATIX_FORMWORK = Guid.Parse(Langs.i6a);

    public static Guid
        TALDATIX_ORIGINAL = Guid.Parse(Langs.i6b);

    public static Guid
        TALDATIX_INTERSECT_FRAME = Guid.Parse(Langs.i6c);

    public static Guid
        TALDATIX_INTERSECT_FOUNDATION = Guid.Parse(Langs.i6d);

    public static Guid
        TALDATIX_INTERSECT_FLOOR = Guid.Parse(Langs.i6e);

    public static Guid
        TALDATIX_INTERSECT_COLUMN = Guid.Parse(Langs.i6f);

    public static Guid
        TALDATIX_INTERSECT_STAIR = Guid.Parse(Langs.i6g);

    public static Guid
        TALDATIX_INTERSECT_WALL = Guid.Parse(Langs.i6h);

    public static Guid
        TALDATIX_INTERSECT_GENERIC_MODEL = Guid.Parse(Langs.i6i);
}
