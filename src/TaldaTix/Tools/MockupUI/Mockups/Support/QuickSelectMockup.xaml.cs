/*
 * Code-behind that only loads this quick-select mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class QuickSelectMockup : UserControl
{
    public QuickSelectMockup()
    {
        InitializeComponent();
    }
}
