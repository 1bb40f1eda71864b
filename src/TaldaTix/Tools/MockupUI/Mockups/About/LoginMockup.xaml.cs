/*
 * Code-behind that only loads this login mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.About;

public partial class LoginMockup : UserControl
{
    public LoginMockup()
    {
        InitializeComponent();
    }
}
