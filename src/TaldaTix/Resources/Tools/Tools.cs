/*
 * Each property returns a fixed English text. Several begin or end with a space, a dash or a
 * semicolon, so they read correctly only when joined with a count, a name or an error message.
 */
namespace TaldaTix.Resources.Tools;

/// <summary>
/// Texts of the floor plaster handler (its messages, progress and transaction names).
/// </summary>
public static class Tools
{
    public static string FloorPlaster_ => "...";
    /// <summary>
    /// Begins with a space so it can follow a count: "Created " then 3 then this text reads
    /// "Created 3 plaster floor(s).".
    /// </summary>
    public static string FloorPlaster_CreatedSuffix => " plaster floor(s).";
    public static string FloorPlaster_Floor_Plaster => "TaldaTix FloorPlaster";
    public static string FloorPlaster_Gotovo => "Done";
    public static string FloorPlaster_Kriticheskaia_oshibka__ => "Failed: ";
    /// <summary>
    /// Ends with a space so a floor or room name can follow it directly.
    /// </summary>
    public static string FloorPlaster_Obrabotka => "Creating floor: ";
    public static string FloorPlaster_OpeningsFailed => " opening(s) could not be cut";
    public static string FloorPlaster_Problemy_ => " problem(s): ";
    public static string FloorPlaster_Propushcheno_pomescheni_ => " room(s) left out via preview";
    public static string FloorPlaster_Revit_typ_stenovogo_materiala_ne_z => "Floor type not found in this project.";
    /// <summary>
    /// Joins several problem texts into one line, e.g. "A; B".
    /// </summary>
    public static string FloorPlaster_Separator => "; ";
    public static string FloorPlaster_Sozdanie_perekrytii => "FloorPlaster — build floors";
    public static string FloorPlaster_Sozdano_perekrytii_ => "Created ";
    public static string FloorPlaster_Tranzaktsiia_otmenena_oshibka_ => "Failed to create floors: ";
    public static string FloorPlaster_Vyrahuntiu_ => "Building plaster floors...";
    /// <summary>
    /// Goes between a name and its error message, e.g. "Room 5 — bad boundary".
    /// </summary>
    public static string FloorPlaster_creationError => " — ";
    public static string FloorPlaster_creationReturnedNull => " — the floor was not created";
}
