using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using TaldaTix.Controls;
using TaldaTix.Language;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace TaldaTix.Tools.Updates;

/// <summary>Revit-side user notifications for the update subsystem: the "Update ready"
/// startup card (Install on close / Later) and the post-install / failed-install results.
/// Bottom-right of the Revit window, at most one at a time — newest wins. Calls
/// UpdateService directly.</summary>
internal static class UpdateNotice
{
    private static UpdateLanguageModel Text => LanguageModel.Instance?.Update ?? new UpdateLanguageModel();
    private static BsWindow _open;

    /// <summary>The startup "Update ready" card: Later / Install on close (Close when mandatory).</summary>
    public static void ShowReady(UpdateService.StagedUpdate update)
    {
        string message = string.Format(update.Mandatory ? Text.ReadyMandatory : Text.Ready, update.Version);
        var actions = new List<Button>();
        if (!update.Mandatory)
            actions.Add(Btn("Bs.Btn.Quiet", Text.Later, w =>
            {
                UpdateService.Later(update.Version);
                w.Close();
            }));
        actions.Add(Btn("Bs.Btn.Primary", update.Mandatory ? Text.Close : Text.InstallOnClose,
            w =>
            {
                UpdateService.InstallOnClose();
                w.Close();
            }));
        Show(message, BsTone.Info, update.Notes, actions, null);
        UpdateService.Update(s =>
        {
            s.NotifiedVersion = update.Version;
            s.NotifiedUtc = DateTime.UtcNow;
        });
    }

    /// <summary>The post-install result card (written by the setup.exe child):
    /// installed | failed | staged; anything else is ignored.</summary>
    public static void ShowSetupResult(UpdateService.SetupResult result)
    {
        if (result == null) return;
        switch (result.Status)
        {
            case "installed":
                Show(string.Format(Text.Installed, UpdateService.CurrentVersion), BsTone.Ok, null,
                    new List<Button>
                    {
                        Btn("Bs.Btn.Primary", Text.Close, w => w.Close())
                    },
                    TimeSpan.FromSeconds(10));
                break;

            case "failed":
            case "staged":
                Show(result.Message, result.Status == "failed" ? BsTone.Warn : BsTone.Info, null,
                    new List<Button>
                    {
                        Btn("Bs.Btn.Primary", Text.Close, w => w.Close())
                    },
                    null);
                break;
        }
    }

    private static void Show(string message, BsTone tone, string notes, List<Button> actions,
        TimeSpan? autoClose)
    {
        _open?.Close();
        BsWindow window = new BsWindow
        {
            Title = Text.Title,
            File = null,
            Width = 380,
            SizeToContent = SizeToContent.Height,
            ShowActivated = false,
            Topmost = false,
            WindowStartupLocation = WindowStartupLocation.Manual
        };
        IntPtr revit = Process.GetCurrentProcess().MainWindowHandle;
        if (revit != IntPtr.Zero)
            new WindowInteropHelper(window).Owner = revit;

        window.Content = Body(message, tone, notes);
        StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
        foreach (Button button in actions)
        {
            button.Margin = new Thickness(8, 0, 0, 0);
            button.Click += (sender, args) => ((Action<BsWindow>)button.Tag)(window);
            panel.Children.Add(button);
        }
        window.Actions = panel;
        window.Loaded += (s, e) => PlaceBottomRight(window, revit);
        window.Closed += (s, e) =>
        {
            if (_open == window) _open = null;
        };

        if (autoClose.HasValue)
        {
            // Only when it is still visible and not under the cursor.
            DispatcherTimer timer = new DispatcherTimer { Interval = autoClose.Value };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                if (window.IsVisible && !window.IsMouseOver)
                    window.Close();
            };
            window.Loaded += (s, e) => timer.Start();
        }

        _open = window;
        window.Show();
    }

    /// <summary>Tone icon + message (+ generic notes teaser), used by the card and by the
    /// panel tile so both show identical text and tone.</summary>
    internal static FrameworkElement Body(string message, BsTone tone, string notes, TextBlock textOut = null)
    {
        BsIcon icon = new BsIcon
        {
            Kind = tone == BsTone.Ok ? "ok" : tone == BsTone.Info ? "info" : "alert",
            Size = 20,
            Margin = new Thickness(0, 0, 12, 0),
            VerticalAlignment = VerticalAlignment.Top
        };
        icon.SetResourceReference(BsIcon.ForegroundProperty,
            tone == BsTone.Warn ? "Bs.Warn" : tone == BsTone.Ok ? "Bs.Ok" : "Bs.Primary");
        TextBlock text = textOut ?? new TextBlock();
        text.Text = message ?? "";
        text.TextWrapping = TextWrapping.Wrap;
        text.LineHeight = 19;
        text.VerticalAlignment = VerticalAlignment.Center;
        DockPanel header = new DockPanel();
        DockPanel.SetDock(icon, Dock.Left);
        header.Children.Add(icon);
        header.Children.Add(text);

        StackPanel body = new StackPanel();
        body.Children.Add(header);
        if (!string.IsNullOrWhiteSpace(notes))
        {
            TextBlock foot = new TextBlock
            {
                Text = notes.Length > 600 ? notes.Substring(0, 600) + "…" : notes,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(32, 10, 0, 0),
                FontSize = 12
            };
            foot.SetResourceReference(TextBlock.ForegroundProperty, "Bs.FgMuted");
            body.Children.Add(foot);
        }
        return body;
    }

    private static Button Btn(string style, string content, Action<BsWindow> onClick)
    {
        Button button = new Button { Content = content, Tag = onClick };
        button.SetResourceReference(FrameworkElement.StyleProperty, style);
        return button;
    }

    /// <summary>Bottom-right of the working area of the Revit window's screen (the primary
    /// screen when there is no Revit window). The working area is in device pixels, so it is
    /// scaled by the presentation source's transform to get WPF units.</summary>
    private static void PlaceBottomRight(Window window, IntPtr revit)
    {
        System.Drawing.Rectangle area = (revit != IntPtr.Zero
            ? System.Windows.Forms.Screen.FromHandle(revit)
            : System.Windows.Forms.Screen.PrimaryScreen).WorkingArea;
        PresentationSource source = PresentationSource.FromVisual(window);
        double dpiX = source?.CompositionTarget?.TransformFromDevice.M11 ?? 1;
        double dpiY = source?.CompositionTarget?.TransformFromDevice.M22 ?? 1;
        window.Left = area.Right * dpiX - window.ActualWidth - 16;
        window.Top = area.Bottom * dpiY - window.ActualHeight - 16;
    }
}
