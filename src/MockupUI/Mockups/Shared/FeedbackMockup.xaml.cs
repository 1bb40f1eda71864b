/*
 * Demonstrates feedback UI: button handlers either push messages onto a toast queue owned by this
 * control, which the constructor attaches to ToastHost, or open a BsDialog, or briefly mark a
 * button busy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TaldaTix.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Shared;

/// <summary>Shared — feedback states (drawer/toast) and dialogs. The buttons drive the
/// mockup's own BsToastHost/BsDrawer.</summary>
public partial class FeedbackMockup : UserControl
{
    // per-control toast queue, toasts spaced 3 s apart
    private readonly BsToastQueue _q = new(TimeSpan.FromSeconds(3));

    public FeedbackMockup()
    {
        InitializeComponent();
        // Must come after InitializeComponent, which creates ToastHost.
        ToastHost.Queue = _q;
    }

    /// <summary>
    /// The button's Tag must name a BsTone member, since Enum.Parse throws on any other string.
    /// </summary>
    private void Toast_Click(object s, RoutedEventArgs e)
    {
        // tone parsed from the button's Tag
        var tone = (BsTone)Enum.Parse(typeof(BsTone), (string)((Button)s).Tag);
        // Only Danger toasts get a "Why?" action, whose callback enqueues a follow-up toast.
        if (tone == BsTone.Danger)
            _q.Enqueue("Renumber sheets failed", tone, "Why?", CheckAgain);
        else
            _q.Enqueue($"{tone} — toasts stack and fade on their own", tone, null, null);
    }
    private void CheckAgain() => _q.Enqueue("Checked again — all good.");

    private void ShowMessage_Click(object s, RoutedEventArgs e)
        => BsDialog.Show("Renumber complete", "Renumbered 47 sheets.", BsTone.Info, null);

    /// <summary>
    /// A true result from the confirm dialog toasts "Deleted", false toasts "Cancelled".
    /// </summary>
    private void Confirm_Click(object s, RoutedEventArgs e)
        => _q.Enqueue(BsDialog.Confirm("Delete 12 sheets?", "This can't be undone.",
            "Delete", "Cancel", danger: true) ? "Deleted" : "Cancelled");

    private void Error_Click(object s, RoutedEventArgs e)
        => BsDialog.Error("Renumber failed", "The sheet list changed while I was running.", null);

    private void Busy_Click(object s, RoutedEventArgs e)
    {
        Bs.SetBusy(BusyBtn, true);
        // Each click starts its own timer, and its Tick handler stops it on the first tick, so
        // BusyBtn stays busy for about two seconds.
        var t = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        t.Tick += (_, _) => { t.Stop(); Bs.SetBusy(BusyBtn, false); };
        t.Start();
    }
}
