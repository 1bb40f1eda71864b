/*
 * Code-behind that only loads this language mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.About;

public partial class LanguageMockup : UserControl
{
    public LanguageMockup()
    {
        InitializeComponent();
    }
}
