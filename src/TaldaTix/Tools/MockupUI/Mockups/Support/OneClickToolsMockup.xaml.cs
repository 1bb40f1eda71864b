/*
 * Code-behind that only loads this one-click tools mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Support;

public partial class OneClickToolsMockup : UserControl
{
    public OneClickToolsMockup()
    {
        InitializeComponent();
    }
}
