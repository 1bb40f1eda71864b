/*
 * Code-behind for a layout-only column rebar control; the constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Column rebar — layout only.</summary>
public partial class ColumnRebarMockup : UserControl
{
    public ColumnRebarMockup() => InitializeComponent();
}
