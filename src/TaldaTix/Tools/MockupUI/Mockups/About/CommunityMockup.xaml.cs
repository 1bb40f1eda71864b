/*
 * Code-behind that only loads this community mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.About;

public partial class CommunityMockup : UserControl
{
    public CommunityMockup()
    {
        InitializeComponent();
    }
}
