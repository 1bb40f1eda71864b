/*
 * Code-behind that only loads this reminders mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Licensing;

public partial class RemindersMockup : UserControl
{
    public RemindersMockup()
    {
        InitializeComponent();
    }
}
