/*
 * Holds no logic beyond loading the control's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Licensing;

public partial class LockedToolMockup : UserControl
{
    public LockedToolMockup()
    {
        InitializeComponent();
    }
}
