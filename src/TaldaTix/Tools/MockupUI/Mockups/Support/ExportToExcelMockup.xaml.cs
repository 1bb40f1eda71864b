/*
 * Code-behind that only loads this export-to-Excel mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class ExportToExcelMockup : UserControl
{
    public ExportToExcelMockup()
    {
        InitializeComponent();
    }
}
