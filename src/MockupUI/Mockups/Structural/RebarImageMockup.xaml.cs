using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Rebar Image — layout only, no live content.</summary>
public partial class RebarImageMockup : UserControl
{
    public RebarImageMockup() => InitializeComponent();
}
