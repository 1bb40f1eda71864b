/*
 * Code-behind that only loads this payment mock-up's XAML.
 */
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Licensing;

public partial class PaymentMockup : UserControl
{
    public PaymentMockup()
    {
        InitializeComponent();
    }
}
