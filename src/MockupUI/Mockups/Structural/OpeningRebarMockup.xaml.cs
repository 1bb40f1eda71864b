/*
 * Code-behind that only loads the XAML-defined layout and adds no event handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Opening / penetration rebar — layout only.</summary>
public partial class OpeningRebarMockup : UserControl
{
    public OpeningRebarMockup() => InitializeComponent();
}
