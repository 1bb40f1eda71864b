/*
 * Fills four image elements at construction, each with an image that BsFrame.CreateImage builds
 * from a BimLanguage value.
 */
using System.Windows.Controls;
using TaldaTix.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Licensing;

public partial class LicencesMockup : UserControl
{
    public LicencesMockup()
    {
        InitializeComponent();

        First.Source = BsFrame.CreateImage(BimLanguage.mkk());
        Second.Source = BsFrame.CreateImage(BimLanguage.mkl());
        Third.Source = BsFrame.CreateImage(BimLanguage.mkm());
        Forth.Source = BsFrame.CreateImage(BimLanguage.mkn());
    }
}
