using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace TaldaTix.Controls;

/// <summary>The TaldaTix theme: a light and a dark palette (following Revit's UI theme) and the shared styles.</summary>
public static class BsTheme
{
    private static ResourceDictionary light, dark, styles;

    // Revit's UIThemeManager.CurrentTheme, read through reflection so the add-in compiles against any RevitAPIUI.
    private static readonly PropertyInfo revitTheme = AppDomain.CurrentDomain.GetAssemblies()
        .Select(a => a.GetType("Autodesk.Revit.UI.UIThemeManager", false)).FirstOrDefault(t => t != null)
        ?.GetProperty("CurrentTheme", BindingFlags.Public | BindingFlags.Static);

    public static bool IsDark { get; private set; }

    /// <summary>Raised when the palette changes between light and dark.</summary>
    public static event EventHandler Changed;

    private static ResourceDictionary Palette => IsDark ? (dark ??= Load("BsDark")) : (light ??= Load("BsLight"));
    private static ResourceDictionary Styles => styles ??= Load("BsStyles");

    private static ResourceDictionary Load(string name) =>
        (ResourceDictionary)System.Windows.Application.LoadComponent(new Uri("/TaldaTix;component/TaldaTix/Controls/Themes/" + name + ".xaml", UriKind.Relative));

    /// <summary>Takes Revit's current UI theme (light or dark); raises Changed when it differs.</summary>
    public static void FollowRevit()
    {
        var isDark = revitTheme?.GetValue(null)?.ToString() == "Dark";
        if (isDark == IsDark) return;
        IsDark = isDark;
        Changed?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>Puts the current palette and the styles into the resources (a window's).</summary>
    public static void Apply(ResourceDictionary resources)
    {
        var merged = resources.MergedDictionaries;
        if (light != null) merged.Remove(light);
        if (dark != null) merged.Remove(dark);
        merged.Insert(0, Palette);
        ApplyStyles(resources);
    }

    /// <summary>Puts the styles into the resources of a view that sits in a themed window.</summary>
    public static void ApplyStyles(this ResourceDictionary resources)
    {
        if (!resources.MergedDictionaries.Contains(Styles)) resources.MergedDictionaries.Add(Styles);
    }

    /// <summary>Themes an element outside a BsWindow (a dockable pane) now and on every change.</summary>
    public static void Track(FrameworkElement element)
    {
        Apply(element.Resources);
        Changed += (_, _) => Apply(element.Resources);
    }
}
