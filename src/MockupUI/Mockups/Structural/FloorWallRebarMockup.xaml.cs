/*
 * Code-behind that only loads the XAML-defined layout and adds no event handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Floor/wall rebar — toggle only.</summary>
public partial class FloorWallRebarMockup : UserControl
{
    public FloorWallRebarMockup() => InitializeComponent();
}
