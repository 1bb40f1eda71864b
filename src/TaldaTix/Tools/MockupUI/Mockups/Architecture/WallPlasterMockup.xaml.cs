/*
 * Code-behind that only loads this wall plaster mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Architecture;

public partial class WallPlasterMockup : UserControl
{
    public WallPlasterMockup()
    {
        InitializeComponent();
    }
}
