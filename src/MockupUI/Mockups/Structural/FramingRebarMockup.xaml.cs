/*
 * Shows only the step page whose position matches the step selected in the list.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Framing rebar — the step list shows the matching page.</summary>
public partial class FramingRebarMockup : UserControl
{
    public FramingRebarMockup() => InitializeComponent();
    private void StepList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (StepPages is null) return;
        // Pages match list items by index, so with no selection (index -1) every page is
        // collapsed.
        for (var i = 0; i < StepPages.Children.Count; i++)
            StepPages.Children[i].Visibility = i == StepList.SelectedIndex ? Visibility.Visible : Visibility.Collapsed;
    }
}
