/*
 * Stores wall-plaster presets as indented JSON files, one per name, in a per-user application data
 * folder that the static constructor creates before any member runs. Saving, loading and deleting
 * all build the file path from the preset name plus a double extension, and listing strips that
 * extension back off to return sorted names.
 */
using System.IO;
using System.Linq;

namespace TaldaTix.Tools.WallPlaster;

public class WallPlasterPreset
{
    public string Name { get; set; }
    public int WallTypeIndex { get; set; }
    public double WallHeight { get; set; }
    public double OffsetFromBase { get; set; }
    public double WallOffset { get; set; }
    public bool JoinWalls { get; set; }
    public bool CleanupOverlaps { get; set; }
}

public static class WallPlasterPresetManager
{
    /// <summary>
    /// Recomputed on every access; every member reads and writes presets in this one folder.
    /// </summary>
    private static string PresetsDirectory => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "TaldaTix", "BSTools", "SettingsData");

    static WallPlasterPresetManager()
    {
        if (!Directory.Exists(PresetsDirectory))
            Directory.CreateDirectory(PresetsDirectory);
    }

    public static void SavePreset(WallPlasterPreset preset)
    {
        // A preset saved under an existing name overwrites the earlier file.
        var filePath = Path.Combine(PresetsDirectory, $"{preset.Name}.WallPlaster.taldatix");
        var json = System.Text.Json.JsonSerializer.Serialize(preset, new System.Text.Json.JsonSerializerOptions { WriteIndented = true });
        File.WriteAllText(filePath, json);
    }

    public static WallPlasterPreset LoadPreset(string name)
    {
        var filePath = Path.Combine(PresetsDirectory, $"{name}.WallPlaster.taldatix");
        // A missing file yields null rather than an exception.
        if (!File.Exists(filePath)) return null;
        return System.Text.Json.JsonSerializer.Deserialize<WallPlasterPreset>(File.ReadAllText(filePath));
    }

    public static void DeletePreset(string name)
    {
        var filePath = Path.Combine(PresetsDirectory, $"{name}.WallPlaster.taldatix");
        if (File.Exists(filePath)) File.Delete(filePath);
    }

    public static List<string> GetPresetNames()
    {
        if (!Directory.Exists(PresetsDirectory)) return new List<string>();
        // Two extension strips recover the name: "Office.WallPlaster.taldatix" becomes
        // "Office.WallPlaster", then "Office".
        return Directory.GetFiles(PresetsDirectory, "*.WallPlaster.taldatix")
            .Select(f => Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(f))).OrderBy(n => n).ToList();
    }
}
