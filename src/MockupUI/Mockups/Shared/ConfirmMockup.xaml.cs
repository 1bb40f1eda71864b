using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Shared;

/// <summary>Shared — the Confirm dialog layout.</summary>
public partial class ConfirmMockup : UserControl
{
    public ConfirmMockup() => InitializeComponent();
}
