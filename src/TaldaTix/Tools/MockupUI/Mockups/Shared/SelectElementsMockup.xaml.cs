/*
 * Holds no logic beyond loading the control's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Shared;

public partial class SelectElementsMockup : UserControl
{
    public SelectElementsMockup()
    {
        InitializeComponent();
    }
}
