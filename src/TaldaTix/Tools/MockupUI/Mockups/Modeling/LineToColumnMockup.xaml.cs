/*
 * Each RotateToggle click enables WidthText and disables WidthHead, or the reverse, so only one of
 * the two is editable at a time.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Modeling;

public partial class LineToColumnMockup : UserControl
{
    public LineToColumnMockup()
    {
        InitializeComponent();
    }

    private void OnRotateClick(object sender, RoutedEventArgs e)
    {
        if (WidthText == null || WidthHead == null)
            return;

        var rotate = RotateToggle.IsChecked == true;

        WidthText.IsEnabled = rotate;
        WidthHead.IsEnabled = !rotate;
    }
}
