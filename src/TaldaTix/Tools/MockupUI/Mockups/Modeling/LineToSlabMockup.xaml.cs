/*
 * Holds no logic beyond loading the control's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Modeling;

public partial class LineToSlabMockup : UserControl
{
    public LineToSlabMockup()
    {
        InitializeComponent();
    }
}
