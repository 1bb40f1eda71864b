/*
 * Code-behind that only loads this divide-floor mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Architecture;

public partial class DivideFloorMockup : UserControl
{
    public DivideFloorMockup()
    {
        InitializeComponent();
    }
}
