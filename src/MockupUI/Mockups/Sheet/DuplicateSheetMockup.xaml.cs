/*
 * Code-behind that only loads the XAML-defined layout and adds no behaviour here.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Sheet;

/// <summary>Duplicate Sheet — layout only.</summary>
public partial class DuplicateSheetMockup : UserControl
{
    public DuplicateSheetMockup() => InitializeComponent();
}
