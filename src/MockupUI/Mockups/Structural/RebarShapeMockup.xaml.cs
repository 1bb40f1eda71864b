/*
 * Code-behind that only loads the XAML-defined layout and has no event handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Rebar Shape — toggles only.</summary>
public partial class RebarShapeMockup : UserControl
{
    public RebarShapeMockup() => InitializeComponent();
}
