/*
 * Code-behind that only loads this connector mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.AI;

public partial class McpConnectorMockup : UserControl
{
    public McpConnectorMockup()
    {
        InitializeComponent();
    }
}
