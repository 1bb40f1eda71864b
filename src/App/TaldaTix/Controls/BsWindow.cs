/*
 * Base window for the app's dialogs. Each instance themes itself through BsTheme, applies the
 * theme again whenever BsTheme.Changed fires, and draws its own chrome through WindowChrome and
 * the style keyed by its type. A static list keeps windows in activation order, so Active returns
 * the most recently activated one that is still visible. SetRevitContext fills the static
 * RevitHandle and ActiveFile, which each later constructor reads to choose its owner and its
 * starting File, so it must run before windows are created for them to pick up those values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shell;

namespace TaldaTix.Controls;
using k = TaldaTix.Resources.Ks;

public class BsWindow : Window
{
    /// <summary>
    /// Kept in activation order: Activated moves a window to the end and Closed removes it, so the
    /// last visible entry is the most recent.
    /// </summary>
    private static readonly List<BsWindow> windows = new();

    public static readonly DependencyProperty FileProperty =
        DependencyProperty.Register(k.zv.oeg(), typeof(string), typeof(BsWindow));
    public static readonly DependencyProperty BadgeProperty =
        DependencyProperty.Register(k.zv.oei(), typeof(string), typeof(BsWindow));
    /// <summary>
    /// Each change to RibbonIcon recomputes IconSource through BsFrame.Icon; IconSource is
    /// read-only outside this class and is set only through the private key.
    /// </summary>
    public static readonly DependencyProperty RibbonIconProperty =
        DependencyProperty.Register(k.zv.oej(), typeof(string), typeof(BsWindow),
            new PropertyMetadata(null, (d, _) => ((BsWindow)d).IconSource = BsFrame.Icon((string?)d.GetValue(RibbonIconProperty))));
    private static readonly DependencyPropertyKey IconSourcePropertyKey =
        DependencyProperty.RegisterReadOnly(k.zv.oek(), typeof(ImageSource), typeof(BsWindow), new PropertyMetadata(null));
    public static readonly DependencyProperty IconSourceProperty = IconSourcePropertyKey.DependencyProperty;
    public static readonly DependencyProperty HintProperty =
        DependencyProperty.Register(k.zv.oel(), typeof(object), typeof(BsWindow));
    public static readonly DependencyProperty ActionsProperty =
        DependencyProperty.Register(k.zv.oem(), typeof(object), typeof(BsWindow));

    public string File { get => (string)GetValue(FileProperty); set => SetValue(FileProperty, value); }
    public string Badge { get => (string)GetValue(BadgeProperty); set => SetValue(BadgeProperty, value); }
    public string RibbonIcon { get => (string)GetValue(RibbonIconProperty); set => SetValue(RibbonIconProperty, value); }
    public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); private set => SetValue(IconSourcePropertyKey, value); }
    public object Hint { get => GetValue(HintProperty); set => SetValue(HintProperty, value); }
    public object Actions { get => GetValue(ActionsProperty); set => SetValue(ActionsProperty, value); }

    public static nint RevitHandle { get; set; }
    public static string ActiveFile { get; set; }
    public static BsWindow Active => windows.LastOrDefault(a => a.IsVisible);

    public BsWindow()
    {
        BsTheme.FollowRevit();
        BsTheme.Apply(Resources);
        SetResourceReference(StyleProperty, typeof(BsWindow));
        BsTheme.Changed += Theme;
        Activated += (_, _) => { windows.Remove(this); windows.Add(this); };
        // Unsubscribing from the static Changed event on close stops that event from keeping the
        // closed window alive and re-theming it.
        Closed += (_, _) => { BsTheme.Changed -= Theme; windows.Remove(this); };
        // Read once at construction, so a later SetRevitContext call does not change windows that
        // are already open.
        File = ActiveFile;
        ShowInTaskbar = false;
        ResizeMode = ResizeMode.NoResize;
        SizeToContent = SizeToContent.WidthAndHeight;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        UseLayoutRounding = true;
        // With custom chrome, the top 40 units serve as the caption area that drags the window.
        WindowChrome.SetWindowChrome(this, new WindowChrome
        {
            CaptionHeight = 40,
            ResizeBorderThickness = new Thickness(6),
            GlassFrameThickness = new Thickness(0),
            CornerRadius = new CornerRadius(0),
            UseAeroCaptionButtons = false
        });

        // Parent into Revit's HWND.
        var owner = RevitHandle != nint.Zero ? RevitHandle : Process.GetCurrentProcess().MainWindowHandle;
        // With no handle the window has no owner, so CenterOwner has nothing to center on.
        if (owner != nint.Zero)
            new WindowInteropHelper(this).Owner = owner;
    }

    protected override void OnInitialized(EventArgs e)
    {
        BsTheme.Apply(Resources);
        // Width and Height stay NaN unless set, and a set size stops sizing to content on that
        // axis: Width=400 alone gives SizeToContent.Height, and both set give Manual.
        var w = !double.IsNaN(Width);
        var h = !double.IsNaN(Height);
        if (SizeToContent == SizeToContent.WidthAndHeight && (w || h))
            SizeToContent = w && h ? SizeToContent.Manual : (w ? SizeToContent.Height : SizeToContent.Width);
        base.OnInitialized(e);
    }

    [DllImport("dwmapi.dll")] private static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int value, int size);

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // The native handle exists only from this point on. Any exception from the call is ignored
        // and the window opens without the attribute.
        try { int pref = 2; DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 33, ref pref, 4); } catch { }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // Wires the named template part only if it is a Button; a template without it gets no
        // close behavior here.
        if (GetTemplateChild(k.zv.oee()) is Button close) close.Click += (_, _) => Close();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Escape closes the window only when no child has already handled the key.
        if (!e.Handled && e.Key == Key.Escape) { e.Handled = true; Close(); }
    }

    private void Theme(object? _, EventArgs __) => BsTheme.Apply(Resources);

    public static void SetRevitContext(nint revitHandle, string modelPath, string modelTitle)
    {
        RevitHandle = revitHandle;
        // A path such as folder\model.ext becomes model.ext, and a null or empty path falls back
        // to the title.
        ActiveFile = string.IsNullOrEmpty(modelPath) ? modelTitle : System.IO.Path.GetFileName(modelPath);
    }
}
