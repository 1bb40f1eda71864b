/*
 * Code-behind that only loads this copy-parameter mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class CopyParameterMockup : UserControl
{
    public CopyParameterMockup()
    {
        InitializeComponent();
    }
}
