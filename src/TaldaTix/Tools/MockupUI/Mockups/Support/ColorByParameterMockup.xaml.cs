/*
 * Code-behind that only loads this colour-by-parameter mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class ColorByParameterMockup : UserControl
{
    public ColorByParameterMockup()
    {
        InitializeComponent();
    }
}
