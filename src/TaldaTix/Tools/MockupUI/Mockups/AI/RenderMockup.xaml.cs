/*
 * Code-behind that only loads this render mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.AI;

public partial class RenderMockup : UserControl
{
    public RenderMockup()
    {
        InitializeComponent();
    }
}
