/*
 * Code-behind that only loads this family hub mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.FamilyHub;

public partial class FamilyHubMockup : UserControl
{
    public FamilyHubMockup()
    {
        InitializeComponent();
    }
}
