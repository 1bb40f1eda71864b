using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Site;

/// <summary>Building Generator — the layer slider's value is echoed in a label.</summary>
public partial class BuildingGeneratorMockup : UserControl
{
    public BuildingGeneratorMockup()
    {
        InitializeComponent();
    }
    private void LayerSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (Label is not null) Label.Text = $"{e.NewValue:0.##}\" per layer";
    }
}
