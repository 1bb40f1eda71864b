/*
 * Code-behind that only loads this assign-text mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class AssignTextMockup : UserControl
{
    public AssignTextMockup()
    {
        InitializeComponent();
    }
}
