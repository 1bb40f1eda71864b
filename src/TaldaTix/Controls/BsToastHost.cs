/*
 * Draws each toast its queue raises as a bordered row stacked in this panel, with an optional
 * action button docked on the right, then fades the row out and removes it. The queue only builds
 * toasts while something listens to its Shown event, so without a Queue set here its messages are
 * just listed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TaldaTix.Controls;

/// <summary>Shows the toasts of its queue stacked; each fades out on its own.</summary>
public class BsToastHost : StackPanel
{
    private BsToastQueue queue;

    /// <summary>
    /// The setter unhooks the old queue before hooking the new one, so a replaced queue no longer
    /// draws here; null detaches the host.
    /// </summary>
    public BsToastQueue Queue
    {
        get => queue;
        set
        {
            if (queue != null) queue.Shown -= Show;
            queue = value;
            if (queue != null) queue.Shown += Show;
        }
    }

    private void Show(BsToast toast)
    {
        var text = new TextBlock { Text = toast.Message, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
        var dockPanel = new DockPanel();
        if (toast.Action != null)
        {
            // The action runs on each click and leaves the toast up; the toast still fades on its
            // own schedule.
            var action = BsDialog.CreateActionButton("BsButtonGhost", toast.ActionText);
            action.Margin = new Thickness(8, 0, 0, 0);
            action.Click += delegate { toast.Action(); };
            DockPanel.SetDock(action, Dock.Right);
            dockPanel.Children.Add(action);
        }
        dockPanel.Children.Add(text);
        var border = new Border { Child = dockPanel, BorderThickness = new Thickness(4, 1, 1, 1), Padding = new Thickness(10, 6, 10, 6), Margin = new Thickness(0, 0, 0, 6) };
        // Info, and any tone not named here, gets the primary brush. Resource references let the
        // brushes follow a palette swap while the toast is up.
        border.SetResourceReference(Border.BorderBrushProperty,
            toast.Tone == BsTone.Danger ? "Bs.Danger" : toast.Tone == BsTone.Warn ? "Bs.Warn" : toast.Tone == BsTone.Ok ? "Bs.Ok" : "Bs.Primary");
        border.SetResourceReference(Border.BackgroundProperty, "Bs.Bg");
        Children.Add(border);
        // The fade starts after twice the spacing, so the toast is still up when the next one
        // arrives; with the default 3 s it stays 6 s and then fades over 0.4 s.
        var fade = new DoubleAnimation(0, TimeSpan.FromMilliseconds(400)) { BeginTime = queue.Spacing + queue.Spacing };
        // Removing the finished row keeps the panel from growing with every toast.
        fade.Completed += delegate { Children.Remove(border); };
        border.BeginAnimation(OpacityProperty, fade);
    }
}
