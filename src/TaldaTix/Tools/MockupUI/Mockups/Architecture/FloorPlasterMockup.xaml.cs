/*
 * Code-behind that only loads this floor plaster mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Architecture;

public partial class FloorPlasterMockup : UserControl
{
    public FloorPlasterMockup()
    {
        InitializeComponent();
    }
}
