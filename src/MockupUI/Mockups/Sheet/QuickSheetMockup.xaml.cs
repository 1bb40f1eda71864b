using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Sheet;

/// <summary>Quick Sheet — layout only, no live content.</summary>
public partial class QuickSheetMockup : UserControl
{
    public QuickSheetMockup() => InitializeComponent();
}
