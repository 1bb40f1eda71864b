/*
 * Code-behind that only loads this colour-by-category mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class ColorByCategoryMockup : UserControl
{
    public ColorByCategoryMockup()
    {
        InitializeComponent();
    }
}
