/*
 * Code-behind that only loads this auto-join mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class AutoJoinMockup : UserControl
{
    public AutoJoinMockup()
    {
        InitializeComponent();
    }
}
